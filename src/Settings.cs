/*
 * Holds the volume, vibration and camera-shake preferences and serializes them through
 * ISerializable under one-letter keys. The deserializing constructor reads exactly the keys that
 * GetObjectData writes, so a new field has to be added to both. Language is not among the keys and
 * returns to English after a round trip.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Настройки. Громкость, вибрация, тряска камеры.
/// </summary>
[Serializable]
public class Settings : ISerializable
{
    public enum SettingsPositions
    {
        MusicVolume,
        EffectsVolume,
        VibrationsEnabled,
        CameraShakeEnabled,
        None
    }

    [Range(0.0f,1.0f)]
    public float MusicVolume = 0.5f;

    [Range(0.0f, 1.0f)]
    public float EffectsVolume = 0.5f;

    public bool VibrationsEnabled;

    public bool CameraShakeEnabled = true;


    public enum Languages
    {
        English,
    }

    public Languages Language;

    public bool isAdsButtonTutorialShow;

    public Settings(SerializationInfo info, StreamingContext ctxt)
    {
        //Get the values from info and assign them to the appropriate properties
        MusicVolume = (float)info.GetValue("M", typeof(float));
        EffectsVolume = (float)info.GetValue("E",typeof(float));
        VibrationsEnabled = (bool)info.GetValue("V", typeof(bool));
        CameraShakeEnabled = (bool)info.GetValue("C", typeof(bool));
        isAdsButtonTutorialShow = (bool)info.GetValue("T", typeof(bool));
    }

    /// <summary>
    /// Used for fresh settings, where the initializers give half volume for music and effects,
    /// vibration off and camera shake on.
    /// </summary>
    public Settings()
    {
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("M", MusicVolume);
        info.AddValue("E", EffectsVolume);
        info.AddValue("V", VibrationsEnabled);
        info.AddValue("C", CameraShakeEnabled);
        info.AddValue("T", isAdsButtonTutorialShow);
    }
}
