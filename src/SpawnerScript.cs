/*
 * Serializable entry describing one spawnable object: its category, the object itself and a range
 * from minTime to maxTime.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnerScript {
    public enum SpawnType
    {
        PlatformObstacle,
        Ornaments,
        Collectible
    } 

    public SpawnType type ;
    public GameObject gameObject;

    public float minTime = 2;
    public float maxTime = 5;
}
