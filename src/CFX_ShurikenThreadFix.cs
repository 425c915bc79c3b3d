/*
 * When enabled, also in the editor, it turns off emission on every particle system in the
 * children. One frame later it turns emission back on and replays them all.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;
	
	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in systems)
			ps.enableEmission = false;
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		yield return null;
		foreach(ParticleSystem ps in systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	} //WaitFrame()
}
