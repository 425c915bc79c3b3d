/*
 * Builds a platform in the editor out of an optional left edge, length middle pieces and an
 * optional right edge, all parented under this object. In edit mode, LateUpdate rebuilds whenever
 * length or edge type changes. It also snaps y and z to the PlatformSpawnerScript whose y is
 * closest. In play mode it disables itself on its first LateUpdate, and only setSize still
 * rebuilds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlatformBlockGenerator : MonoBehaviour {

    /// <summary>
    /// Which edge pieces rebuild adds: all adds both, left or right adds only that one, none adds
    /// neither.
    /// </summary>
    public enum edgeElements {
        all, left, none, right
    }
    [Range(1, 200)]
    public int length;
    /// <summary>
    /// X cursor used during rebuild; each spawn places its piece relative to it and then advances
    /// it by that piece's width.
    /// </summary>
    private float platformEndX;

    /// <summary>
    /// lastLength and oldType hold the values last built, so LateUpdate can spot edits.
    /// </summary>
    int lastLength;
    private Transform root;
    private Vector3 oldPosition;
    public GameObject leftElement;
    public GameObject middleElement;
    public GameObject rightElement;
    float outsideElementsWidth = DinoRunner.Constants.OutsidePlatformWidth;
    float middleElementWidth = DinoRunner.Constants.MiddlePlatformWidth;
    public edgeElements PlatfromEdgesType;
    edgeElements oldType;
    public bool finalPlatform;
    public float translateY = 0;

    PlatformSpawnerScript[] platformsSpawnScripts;
    private void OnEnable() {
        root = GetComponent<Transform>();
        // Only the spawners found here are searched by nearestPlatformPosition.
        platformsSpawnScripts = FindObjectsOfType<PlatformSpawnerScript>();
    }

    /// <summary>
    /// Rebuilds at once, whatever the play state.
    /// </summary>
    public void setSize(int size) {
        length = size;
        rebuild();
    }

    /// <summary>
    /// position of Platform's end in its place, without translateY
    /// </summary>
    /// <returns></returns>
    public float getPlatformEndX() {
        // With length 5 and middle width w, type none gives x + 5w; every other type adds a single
        // outside width.
        if (PlatfromEdgesType == edgeElements.none) {
            return transform.localPosition.x + length * middleElementWidth;
        } else {
            return transform.localPosition.x + length * middleElementWidth + outsideElementsWidth;
        }
    }

    void LateUpdate() {
        if (!Application.isPlaying) {
            if (length != lastLength || PlatfromEdgesType != oldType) {
                lastLength = length;
                oldType = PlatfromEdgesType;
                rebuild();
            }

            // X stays free while y and z snap. Saving oldPosition limits the snap to frames where
            // the object moved. With no spawners cached, y and z become 0.
            if (transform.position != oldPosition) {
                var newPosition = transform.position;
                newPosition.y = nearestPlatformPosition().y;
                newPosition.z = nearestPlatformPosition().z;
                transform.position = oldPosition = newPosition;
            }
        } else {
            enabled = false;
        }
    }

    /// <summary>
    /// Linear search by absolute y distance; on a tie the first spawner found wins.
    /// </summary>
    Vector3 nearestPlatformPosition() {
        float minYDistance = float.PositiveInfinity;
        Vector3 result = new Vector3();
        foreach (var p in platformsSpawnScripts) {
            float distanceToPlatformstart = Mathf.Abs(transform.position.y - p.transform.position.y);
            if (distanceToPlatformstart < minYDistance) {
                minYDistance = distanceToPlatformstart;
                result = p.transform.position;
            }
        }
        return result;
    }

    void rebuild() {
        // The loop ends only when each Recycle takes the child out of this transform.
        while (transform.childCount > 0) {
            transform.GetChild(0).gameObject.Recycle();
        }

        platformEndX = transform.position.x;
        if (PlatfromEdgesType == edgeElements.all || PlatfromEdgesType == edgeElements.left) {
            SpawnLeftElement();
        }
        for (int i = 0; i < length; i++) {
            SpawnMiddleElement();
        }
        if (PlatfromEdgesType == edgeElements.all || PlatfromEdgesType == edgeElements.right) {
            SpawnRightElement();
        }
    }

    void SpawnLeftElement() {
        Vector3 position = transform.position;
        // Cursor at 0 with outside width 1 centers the left piece at -0.5 and moves the cursor to
        // 1.
        position.x = platformEndX - outsideElementsWidth / 2;
        position.y += translateY;
        var leftElementObject = leftElement.Spawn(position, Quaternion.identity);
        // Parenting under root is what lets the next rebuild clear the piece.
        leftElementObject.transform.parent = root;
        // Only pieces whose name contains "Platform" get their edge sprite reset.
        if (leftElementObject.name.Contains("Platform"))
            leftElementObject.GetComponent<PlatformEdgeScript>().LoadDefaultSprite();
        platformEndX += outsideElementsWidth;
    }

    void SpawnMiddleElement() {
        Vector3 position = transform.position;
        position.x = platformEndX;
        position.y += translateY;
        // Middle pieces are created with Instantiate rather than Spawn, and each draws a random
        // sprite.
        var go = Instantiate(middleElement, position, Quaternion.identity) as GameObject;
        go.GetComponentInChildren<RandomSprite>().LoadRandomSprite();
        go.transform.parent = root;
        platformEndX += middleElementWidth;
    }

    void SpawnRightElement() {
        Vector3 position = transform.position;
        // Half a middle width back from the cursor is the right side of the last middle piece; the
        // edge is centered half an outside width past that.
        position.x = platformEndX - middleElementWidth / 2 + outsideElementsWidth / 2;
        position.y += translateY;
        var rightElementObject = Instantiate(rightElement, position, rightElement.transform.localRotation) as GameObject;
        rightElementObject.transform.parent = root;
        if (rightElementObject.name.Contains("Platform"))
            rightElementObject.GetComponent<PlatformEdgeScript>().LoadDefaultSprite();
        platformEndX += outsideElementsWidth;
    }
}
