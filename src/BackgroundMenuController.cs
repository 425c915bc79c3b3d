using UnityEngine;

/// <summary>
/// The menu background: its volcano (a VolcanoController child) is animated while started and
/// stands still while a dialog is open.
/// </summary>
public class BackgroundMenuController : MonoBehaviour {

	public void StartVolcano()
	{
		GetComponentInChildren<VolcanoController>().GetComponent<Animator>().enabled = true;
	}

	public void StopVolcano()
	{
		GetComponentInChildren<VolcanoController>().GetComponent<Animator>().enabled = false;
	}
}
