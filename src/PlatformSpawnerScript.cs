/*
 * Lays out an endless run of pooled platform pieces along x, using platformEndX as the cursor. A
 * left edge picks a new color that the middle pieces and right edge reuse, and each spawn records
 * its type. RandomSpawn alternates gaps and platforms. Enemies and ornaments are kept only when
 * this spawner's current x lies well inside the current platform, with spacing from the previous
 * one. restart, restartSpawning and stopSpawning reset or block the cursors.
 */
using UnityEngine;

public class PlatformSpawnerScript : MonoBehaviour {

    public enum SpawnedElementType { Empty, Left, Middle, Right }
    /// <summary>
    /// Drives RandomSpawn's next choice; Empty also blocks object spawns.
    /// </summary>
    public SpawnedElementType lastSpawnedElementType { get; private set; }
    public GameObject leftElement;
    public GameObject middleElement;
    public GameObject rightElement;

    public GameObject spawnedElement { get; private set; }
    public Transform enemiesRoot { get; private set; }
    public Transform platformsRoot { get; private set; }

    public float platformEndX { get; set; }
    /// <summary>
    /// X of the last kept enemy and ornament, used to space out the next one.
    /// </summary>
    private float lastSpawnEnemiesX;
    private float lastSpawnOrnamentX;
    /// <summary>
    /// Center x of the current platform's left edge, used by the spawn checks.
    /// </summary>
    private float platformStartX;

    public Color LastColor { get; set; }
    private Vector3 startPosition;

    public SpawnerManager spawnerManager;

    float outsideElementsWidth = DinoRunner.Constants.OutsidePlatformWidth;
    float middleElementWidth = DinoRunner.Constants.MiddlePlatformWidth;


    [Range(1, 50)]
    public int minEmptyLength = 2;
    [Range(1, 50)]
    public int maxEmptyLength = 4;
    [Range(1, 50)]
    public int minPlatformLength = 5;
    [Range(1, 50)]
    public int maxPlatfromLength = 15;

    /// <summary>
    /// GameObject.Find returns null when no object has that name, so .transform then throws.
    /// </summary>
    void Awake() {
        startPosition = transform.position;
        platformsRoot = GameObject.Find("PlatformsRoot").transform;
        enemiesRoot = GameObject.Find("EnemiesRoot").transform;
        if (spawnerManager == null) {
            spawnerManager = FindObjectOfType<SpawnerManager>();
            if (spawnerManager == null) {
                Debug.LogError("spawnerManager not found on scene");
            }

        }
    }


    public void restart(int length = 0) {
        transform.position = startPosition;

        // All cursors go to -20. A positive length builds a starting platform from there.
        platformEndX = platformStartX = lastSpawnEnemiesX = lastSpawnOrnamentX = -20;

        if (length > 0) {
            SpawnStartingPlatform(length);
        }
    }

    public void stopSpawning() {
        // With infinite start and end, the distance from platform start is negative infinity, so
        // every object spawn check fails.
        platformStartX = platformEndX = float.PositiveInfinity;
    }

    public void restartSpawning(float Xposition, SpawnedElementType type) {
        // The cursor sits half a middle width before Xposition, and the given type decides whether
        // RandomSpawn next adds a gap or continues a platform.
        platformEndX = platformStartX = lastSpawnEnemiesX = lastSpawnOrnamentX = Xposition - middleElementWidth / 2;
        lastSpawnedElementType = type;
    }

    void Update() {
    }

    /// <summary>
    /// After a right edge it adds a gap: with min 2, max 4 and middle width 1, the cursor skips 2
    /// to 4 units. Otherwise it builds a platform. It skips the left edge when the last piece was a
    /// middle one and trims size by the left edge's return value. The parameters shadow the fields
    /// of the same names.
    /// </summary>
    void RandomSpawn(int minEmptyLength, int maxEmptyLength, int minPlatformLength, int MaxPlatformLength) {
        if (lastSpawnedElementType == SpawnedElementType.Right) {
            platformEndX += Random.Range(minEmptyLength, maxEmptyLength + 1) * middleElementWidth;
            lastSpawnedElementType = SpawnedElementType.Empty;
        } else {
            int size = Random.Range(minPlatformLength, MaxPlatformLength + 1);

            if (lastSpawnedElementType != SpawnedElementType.Middle)
                size -= SpawnLeftElement(size);

            for (int i = 0; i < size; i++) {
                SpawnMiddleElement();
            }
            SpawnRightElement(size);
        }
    }

    void SpawnStartingPlatform(int length) {
        SpawnLeftElement();
        for (int i = 0; i < length; i++) {
            SpawnMiddleElement();
        }
        SpawnRightElement();
    }

    public void SpawnEndingPlatform(int length) {
        if (spawnedElement != null && spawnedElement.activeInHierarchy) {
            spawnedElement.Recycle();
        }
        // Steps the cursor back one middle width so the new pieces start where the recycled piece
        // sat.
        platformEndX -= middleElementWidth;
        for (int i = 0; i < length; i++) {
            SpawnMiddleElement();
        }
        SpawnRightElement();
    }


    public int SpawnLeftElement(int length = 0) {
        // Each platform gets its color here; middle and right pieces reuse LastColor.
        LastColor = spawnerManager.getRandomColor();
        var position = startPosition;
        platformStartX = position.x = platformEndX - outsideElementsWidth / 2;
        spawnedElement = leftElement.Spawn(position, Quaternion.identity);
        spawnedElement.transform.parent = platformsRoot;
        spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
        // The sprite choice can return 1, and RandomSpawn then spawns one fewer middle piece.
        int rand = spawnedElement.GetComponent<PlatformEdgeScript>().LoadRandomSprite(length);
        lastSpawnedElementType = SpawnedElementType.Left;
        platformEndX += outsideElementsWidth;
        return rand;
    }

    public void SpawnRightElement(int length = 0) {
        var position = startPosition;
        position.x = platformEndX - middleElementWidth / 2 + outsideElementsWidth / 2;
        spawnedElement = rightElement.Spawn(position, Quaternion.identity);
        spawnedElement.transform.parent = platformsRoot;
        spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
        int rand = spawnedElement.GetComponent<PlatformEdgeScript>().LoadRandomSprite(length);
        // Shifts the right edge by the returned count of middle widths.
        spawnedElement.transform.position += Vector3.right * rand * middleElementWidth;
        lastSpawnedElementType = SpawnedElementType.Right;
        platformEndX += outsideElementsWidth;
    }

    public void SpawnMiddleElement() {
        var position = startPosition;
        position.x = platformEndX;
        spawnedElement = middleElement.Spawn(position, Quaternion.identity);
        spawnedElement.transform.parent = platformsRoot;
        platformEndX += middleElementWidth;
        spawnedElement.GetComponentInChildren<SpriteRenderer>().color = LastColor;
        lastSpawnedElementType = SpawnedElementType.Middle;
    }

    public void SpawnObjectOnPlatform(GameObject objectToSpawn) {
        // Width comes from the renderer's bounds, so the object needs a renderer.
        var objectWidth = objectToSpawn.renderer.bounds.size.x;
        objectToSpawn.transform.parent = enemiesRoot;

        if (objectToSpawn.GetComponent<SpawnInitScript>()) {
            objectToSpawn.GetComponent<SpawnInitScript>().Initialize();
        }

        // Example with width 2, platform start 0, end 10 and last enemy at 3: x = 5.3 passes (5.3
        // ≥ 1, 2.3 ≥ 2.2, 4.7 ≥ 2). A rejected enemy is deactivated, not recycled.
        if (lastSpawnedElementType != SpawnedElementType.Empty &&
            transform.position.x - platformStartX >= objectWidth / 2 &&
            transform.position.x - lastSpawnEnemiesX >= 1.1f * objectWidth &&
            platformEndX - transform.position.x >= objectWidth) {
            lastSpawnEnemiesX = transform.position.x;
        } else {
            objectToSpawn.SetActive(false);
        }
    }

    public void SpawnOrnamentOnPlatform(GameObject objectToSpawn) {
        var objectWidth = objectToSpawn.renderer.bounds.size.x;
        objectToSpawn.transform.parent = platformsRoot;

        // An ornament is randomized only if it also has a SpawnInitScript; a rejected one is
        // recycled.
        if (objectToSpawn.GetComponent<SpawnInitScript>()) {
            objectToSpawn.GetComponent<OrnamentRandomizerScript>().Randomize();
            objectToSpawn.GetComponent<SpawnInitScript>().Initialize();
        }

        if (lastSpawnedElementType != SpawnedElementType.Empty &&
            transform.position.x - platformStartX >= objectWidth / 2 &&
            transform.position.x - lastSpawnOrnamentX >= 1.1f * objectWidth &&
            platformEndX - transform.position.x >= objectWidth) {
            lastSpawnOrnamentX = transform.position.x;
        } else {
            objectToSpawn.Recycle();
        }
    }
}
