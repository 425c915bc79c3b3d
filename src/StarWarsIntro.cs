/*
 * Scrolls the object along its own up axis at 1.5 units per second, independent of frame rate.
 */
using UnityEngine;


public class StarWarsIntro:MonoBehaviour 
{
	void Update () 
	{
		transform.position += transform.up * Time.deltaTime*1.5f;
	
	}
}
