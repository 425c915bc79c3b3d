/*
 * Lays random ornaments along a platform from left to right with random gaps of 1 to 4 units,
 * placing one every 0.05 s and parenting each to the given root.
 */
using System.Collections;
using UnityEngine;

public class RandomOrnamentsScript : MonoBehaviour
{
    public GameObject[] Ornaments;
    Transform root;

    float minFree = 1f, maxFree = 4f;

    public void spawnOrnaments(int length, Vector3 position, Transform root)
    {
        StartCoroutine(Spawn(length, position, root));
        this.root = root;
    }

    IEnumerator Spawn(int length, Vector3 position, Transform root)
    {
        // Platform end is the start x plus length times the middle-platform width.
        float platformEndX = position.x + length * DinoRunner.Constants.MiddlePlatformWidth;
        // The cursor starts minFree before an offset, so after the first gap the first left edge
        // falls between position.x − 0.76625 and position.x + 2.23375.
        float lastSpawnOrnamentX = position.x - 0.76625f - minFree;

        float size = 0;

        while(true)
        {
            GameObject objectToSpawn = Ornaments[Random.Range(0, Ornaments.Length)];

            size = objectToSpawn.GetComponent<Renderer>().bounds.size.x;
            lastSpawnOrnamentX += Random.Range(minFree, maxFree);
            Vector3 spawnPosition = position;
            // The centre sits half a width past the cursor, and the cursor then moves on to the
            // ornament's right edge.
            spawnPosition.x = lastSpawnOrnamentX + size / 2f;

            lastSpawnOrnamentX += size;

            // Stops at the first ornament whose right edge would pass the platform end, with no
            // retry using a smaller ornament.
            if (lastSpawnOrnamentX < platformEndX)
            {
                yield return new WaitForSeconds(0.05f);
                var spawnedElement = objectToSpawn.Spawn(spawnPosition, Quaternion.identity);
                spawnedElement.GetComponent<OrnamentRandomizerScript>().Randomize();
                spawnedElement.GetComponent<SpawnInitScript>().Initialize();
                spawnedElement.transform.parent = root;
            }
            else
                break;
        }
    }
}
