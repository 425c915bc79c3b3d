using System;
using UnityEngine;

/// <summary>
/// A dictionary for Glyph Kerning set in a <see cref="TGlyph"/>. This type is serializable.
/// </summary>
[Serializable]
public class KerningDictionary : SerializedDictionary<int, float> {}
