/*
 * Shows how many special attacks the player has and spends them. Start finds the button and
 * counter children and refreshes the display from the saved hero state. UseVSPower removes one
 * attack, saves and refreshes again. vsPowNo caches the count from the last refresh, and both
 * UseVSPower and IsLeftVSPower decide from that cached value.
 */
using UnityEngine;

public class VSPowerController : MonoBehaviour {

    GameObject btnVSPower;
    TypogenicText textVSPowerCount;
    int vsPowNo;
    void Start()
    {
        btnVSPower = transform.FindChild("BtnVSPower").gameObject;
        textVSPowerCount = transform.FindChild("TextVSPowerCount").GetComponent<TypogenicText>();
        CheckVSPowerNumber();
    }
    void CheckVSPowerNumber()
    {
         vsPowNo = GameManagerScript.Instance.heroGameState.superAttackCount;
        if (vsPowNo > 99)
        {
            textVSPowerCount.Set("+99");
        }
        else
        {
            textVSPowerCount.Set(vsPowNo.ToString());
        }

        // At zero, both the button and the count drop to 35% alpha; otherwise they are fully
        // opaque.
        if(vsPowNo==0)
        {
            btnVSPower.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.35f);
            textVSPowerCount.setColor( new Color(1, 0.85f, 0, 0.35f));
        }
        else
        {
            btnVSPower.GetComponent<SpriteRenderer>().color = new Color(1,1,1, 1);
             textVSPowerCount.setColor(new Color(1, 0.85f, 0, 1));
        }
    }
    public void UseVSPower()
    {
        if (vsPowNo > 0)
        {
            GameManagerScript.Instance.heroGameState.AddSlotSuperAttack(-1);
            GameManagerScript.Instance.SaveHero();
            CheckVSPowerNumber();
        }
    }
    public bool IsLeftVSPower()
    {
        if (vsPowNo > 0)
            return true;
        return false;

    }
}
