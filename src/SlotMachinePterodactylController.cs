/*
 * Drives the pterodactyl's animator: it flies from Start, and stopAndAttack switches it to
 * attacking. Animation events call the Animator* methods. The wing sound plays only while in
 * flight, and the end of the attack hands over to SlotMachineController.endLottery.
 */
using UnityEngine;
using DinoRunner;

public class SlotMachinePterodactylController : MonoBehaviour {
	
	private bool isFlight;
	private bool isAttack;
	private Animator anim;
	
	private SlotMachineController controller;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		controller = GetComponentInParent<SlotMachineController>();
		Init();
	}
	
	void OnEnable() {
		
	}
	
	void Update () {
		
	}
	
	private void Init() {
		isFlight = true;
		anim.SetBool("Flight", true);
		anim.SetBool("Attack", false);
	}
	
	/* metoda care opreste animatia de flight si incepe cea de atac */
	
	public void stopAndAttack() {
		anim.SetBool("Flight", false);
		anim.SetBool("Attack", true);
	}
	
	/// <summary>
	/// Clearing isFlight first silences any wing-sound events that fire after the attack.
	/// </summary>
	public void AnimatorEndAttack() {
		isFlight = false;
		controller.endLottery();
	}
	
	public void AnimatorPlayWindSound() {
		if(isFlight) {
			controller.playSound(controller.wingSound);
		}
	}
	
	public void AnimatorPlayAttackSound() {
		GameManagerScript.Instance.PlaySoundEffect(SoundNames.Ptero_1);
	}
	
}
