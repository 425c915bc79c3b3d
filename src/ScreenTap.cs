/*
 * Turns the first touch or left mouse press into stopping the slot machine lottery and the
 * pterodactyl attack; after endLottery is called, a later touch or press returns to the previous
 * scene.
 */
using UnityEngine;

public class ScreenTap : MonoBehaviour {

	private GUIController GUIController;
	private SlotMachinePterodactylController pteroController;
	private lotteryController lotController;

	private bool isTouch;
	private bool end;

	void Start () {
		GUIController = GUIController.getInstance ();
		this.pteroController = GetComponentInChildren<SlotMachinePterodactylController>();
		this.lotController = GetComponentInChildren<lotteryController>(); 
	}
	void Update () {
	
		// isTouch latches after the first press, so stopping happens once; on touch devices only
		// exactly one finger counts.
		if(!isTouch){
			if (Input.touchSupported) {
								if (Input.touchCount == 1) {
						isTouch = true;
							GetComponent<SlotMachineController>().stopLottery();
							pteroController.stopAndAttack();
				}
			} else {
					if (Input.GetMouseButton(0)){
							isTouch=true;
							GetComponent<SlotMachineController>().stopLottery();
							pteroController.stopAndAttack();
					}
				}
		}

		if (end) {
						if (Input.touchSupported) {
								if (Input.touchCount == 1) {
										end = false;
										GetComponent<SlotMachineController> ().backToPrevScene ();
								}
						} else {
								if (Input.GetMouseButton (0)) {
										end = false;
										GetComponent<SlotMachineController> ().backToPrevScene ();
								}
						}
				}
	}
	/// <summary>
	/// Arms the return; end clears as soon as it fires.
	/// </summary>
	public void endLottery(){
		end = true;
	}
}
