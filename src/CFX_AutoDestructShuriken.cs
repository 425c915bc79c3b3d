/*
 * Once enabled, checks the particle system and its child systems every half second. When no
 * particle is left alive, it deactivates the object if OnlyDeactivate is set and destroys it
 * otherwise.
 */
using UnityEngine;
using System.Collections;

// Automatically destroys the gameObject after all particles have disappeared.
// Works also for a particle system in child objects, but those objects will lose the renderer properties since they're deleted.
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();

		// ps turns null once the component is destroyed, which ends the polling.
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true)) {
				if(OnlyDeactivate) {
					gameObject.SetActive(false);
				}
				else {
					Destroy(gameObject);
				}
				break;
			}
		}
	}
}
