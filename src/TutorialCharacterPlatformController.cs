/*
 * The tutorial hero, built on PlatformerCharacter2D. When it enters a BoneTunnel trigger, it
 * spawns pooled bone and blood effects drawn on the "UI" sorting layer at order 2, then hides the
 * tunnel. When it touches a Ptero, it spawns only blood. landEffect does nothing here.
 */
using UnityEngine;

public class TutorialCharacterPlatformController : PlatformerCharacter2D {
	public GameObject BonesFx;
    public GameObject BloodFx;

	public void landEffect(){
	}

    private void Start() {
        // Stops a coroutine that was started by the name "AutoRoar", and gives the hero control
        // while in the air.
        StopCoroutine("AutoRoar");
		airControl = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("BoneTunnel"))
        {
			GameObject bone = ObjectPoolExtensions.Spawn(BonesFx, new Vector3(other.transform.position.x, other.transform.position.y, 0));
			// Pooled bone effects may not have the sorting component yet, so it is added if
			// missing, both here and on the first child, before it is set.
			if (bone.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>() == null)
				bone.transform.gameObject.AddComponent<ParticleSystemSortingLayerScript>();
			bone.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
			bone.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
			bone.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
			if (bone.transform.GetChild(0).gameObject.GetComponent<ParticleSystemSortingLayerScript>() == null)
				bone.transform.GetChild(0).gameObject.AddComponent<ParticleSystemSortingLayerScript>();
			bone.transform.GetChild(0).gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
			bone.transform.GetChild(0).gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
			bone.transform.GetChild(0).gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
            // Unlike the bone effect, no component is added here, so the BloodFx prefab must
            // already carry ParticleSystemSortingLayerScript.
            GameObject blood = ObjectPoolExtensions.Spawn(BloodFx, new Vector3(other.transform.position.x, other.transform.position.y, 0));
			blood.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
			blood.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
			blood.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
            // Deactivating the tunnel stops it from triggering again while it is inactive.
            other.gameObject.SetActive(false);
        }
        // This check is separate from the BoneTunnel check, not an else, so both tags are tested
        // on every enter.
        if (other.CompareTag("Ptero"))
        {
            GameObject blood = ObjectPoolExtensions.Spawn(BloodFx, new Vector3(other.transform.position.x, other.transform.position.y, 0));
			blood.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().SortingOrder = 2;
			blood.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().LayerName = "UI";
			blood.transform.gameObject.GetComponent<ParticleSystemSortingLayerScript>().UpdateSortingLayer();
        }
    }
}
