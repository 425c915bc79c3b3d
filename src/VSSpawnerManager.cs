/*
 * In the editor, replaces the previewed enemy whenever enemyID changes; in play mode, the
 * component disables itself on its first LateUpdate.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class VSSpawnerManager : MonoBehaviour {


    public int enemyID = 2;
    /// <summary>
    /// Starts unequal to the default enemyID, so the first edit-mode update spawns an enemy.
    /// </summary>
    int currentEnemy = 999;
    GameObject[] tempEnemy;

    void LateUpdate()
    {

        if (!Application.isPlaying)
        {
            LoadEnemyFromResources();
        }
        else
        {
            enabled = false;
        }


    }

    void LoadEnemyFromResources()
    {
        if (currentEnemy != enemyID)
        {

            currentEnemy = enemyID;

            tempEnemy = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < tempEnemy.Length; i++)
                DestroyImmediate(tempEnemy[i]);

            GameObject spawnEnemy = (GameObject)Instantiate(Resources.Load<GameObject>("VSEnemies/VS_Enemy" + enemyID));
            Vector3 pos = spawnEnemy.transform.position;
            Vector3 scale = spawnEnemy.transform.localScale;
            // Setting parent keeps the world position, so the prefab's own position and scale are
            // reapplied as local values under EnemyContainer.
            spawnEnemy.transform.parent = GameObject.Find("EnemyContainer").transform;
            spawnEnemy.transform.localPosition = pos;
            spawnEnemy.transform.localScale = scale;
        }
    }
}
