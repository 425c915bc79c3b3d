/*
 * Destroys its own game object on the first frame it has no child transforms left.
 */
using System;
using UnityEngine;

// Destroys gameObject when it has no child objects
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		if(transform.childCount == 0)
			UnityEngine.Object.Destroy(gameObject);
	}
}
