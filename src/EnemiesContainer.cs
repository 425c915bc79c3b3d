/*
 * When enabled, spawns copies of the enemy prefab under the scene object named EnemiesRoot, one
 * every 0.05 s. The count is the hero state's fearlessKillerLevel plus one.
 */
using UnityEngine;
using System.Collections;

public class EnemiesContainer : MonoBehaviour {
	int noEnemies;

	public GameObject enemy;

	int lastMin;

	int lastMax;

	SpriteRenderer tempRef;

	Transform root;

	void OnEnable(){
		root = GameObject.Find("EnemiesRoot").transform;
		StartCoroutine(rebuild());
	}

	IEnumerator rebuild(){
		// A level of 0 still gives one enemy; a level of 2 gives three, spawned over about 0.15 s.
		noEnemies = GameManagerScript.Instance.heroGameState.fearlessKillerLevel + 1;

		for(int i = 0; i < noEnemies; i++){
			yield return new WaitForSeconds(0.05f);
				SpawnEnemy(i);
		}
	}


	void SpawnEnemy(int value){

		// Enemies spread at random up to 5 units left or right of this container; the vertical
		// range from 0 to 0 always adds nothing.
		Vector3 pos =  transform.position + new Vector3(Random.Range(-5f, 5f), Random.Range(0 ,0f));
		GameObject enemies = enemy.Spawn(root, pos, Quaternion.identity);
	}


	void SpawnEnemyEditor(int value){

		Vector3 pos =  new Vector3(Random.Range(-5f, 5f), Random.Range(0 , 0f));
		GameObject enemies = (GameObject) Instantiate(enemy, pos, Quaternion.identity);
		SetOrderInLayer(enemies, value);
	}

	void SetOrderInLayer(GameObject obj, int newOrder)
	{
		// Pushes the object 0.5 units further along z for each index, so index 4 sits 2 units
		// back.
		obj.transform.position = obj.transform.position + Vector3.forward * (newOrder * 0.5f);
	}
}
