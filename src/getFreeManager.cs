/*
 * On Start, copies GameManagerScript's prizeForAds into the read-only prize property and activates
 * the matching child, one of bone_prize, heart_prize, indestructibility_prize or vs_power_prize.
 */
using UnityEngine;

public class getFreeManager : MonoBehaviour {

    private GameObject _prize;
    public AwardKind prize { get; private set; }

	void Start () {

        switch(GameManagerScript.Instance.prizeForAds){
            case AwardKind.Meat:{
                   _prize = transform.Find("bone_prize").gameObject;
                   prize = AwardKind.Meat;
                   break;
                }
            case AwardKind.Extra_Life:{
                    _prize = transform.Find("heart_prize").gameObject;
                    prize = AwardKind.Extra_Life;
                    break;
                }
            case AwardKind.Indestructibility:{
                    _prize = transform.Find("indestructibility_prize").gameObject;
                    prize = AwardKind.Indestructibility;
                    break;
                }
            case AwardKind.VS_Power:{
                    _prize = transform.Find("vs_power_prize").gameObject;
                    prize = AwardKind.VS_Power;
                    break;
                }
        }

        // The chosen child stays active; a kind outside the four cases leaves _prize null, and
        // this call then throws NullReferenceException.
        _prize.SetActive(true);
	}
	
}
