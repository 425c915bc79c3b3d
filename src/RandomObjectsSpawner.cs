/*
 * Spawns copies of template objects onto randomly chosen platforms, with each template on its own
 * repeating random timer. StartSpawning restarts all timers under a mode. Each Spawn coroutine
 * waits, places one copy and restarts itself only if the mode allows that template's type, so a
 * disallowed type stops after its first wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectsSpawner : MonoBehaviour
{

    public List<SpawnerScript> SpawnerObjectsArray;
    public PlatformSpawnerScript[] platforms;
    SpawnModes SpawnMode;

    private void Awake()
    {
        foreach (var item in SpawnerObjectsArray)
        {
            // Templates named "Stone" are retyped as platform obstacles at startup.
            if(item.gameObject.name == "Stone")
            {
                item.type = SpawnerScript.SpawnType.PlatformObstacle;
            }
        }
    }

    public void StartSpawning(SpawnModes mode = SpawnModes.All)
    {
        StopAllCoroutines();

        SpawnMode = mode;

        foreach (var item in SpawnerObjectsArray)
        {
            // A minTime of 100 or more disables that template entirely.
            if (item.minTime >= 100)
            {
                continue;
            }
            StartCoroutine(Spawn(item));
        }
    }

    IEnumerator Spawn(SpawnerScript script)
    {
        // Delay is drawn between minTime (floored at 0.2 s) and maxTime; minTime 0 with maxTime 3
        // gives 0.2 to 3 s.
        yield return new WaitForSeconds(Random.Range(Mathf.Max(0.2f, script.minTime), script.maxTime));
        int platform = Random.Range(0, platforms.Length);
        // Ornaments spawn in every mode.
        if(script.type == SpawnerScript.SpawnType.Ornaments) {
            platforms[platform].SpawnOrnamentOnPlatform(script.gameObject.Spawn(platforms[platform].transform.position));
            StartCoroutine(Spawn(script));
        } else if(SpawnMode == SpawnModes.All || SpawnMode == SpawnModes.OrnamentsAndCollectibles && script.type == SpawnerScript.SpawnType.Collectible) {
            platforms[platform].SpawnObjectOnPlatform(script.gameObject.Spawn(platforms[platform].transform.position));
            StartCoroutine(Spawn(script));
        }
    }

    public void stopSpawning()
    {
        StopAllCoroutines();
    }

    public enum SpawnModes
    {
        All,
        OnlyOrnaments,
        OrnamentsAndCollectibles
    }
}
