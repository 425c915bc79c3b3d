/*
 * Fills a life bar from VSModel's hero or enemy life when it starts, then forwards later value
 * updates to the VSBarScript on the same object.
 */
using UnityEngine;

public class VSLifeBarController : MonoBehaviour {

    VSBarScript bar;
    public bool isHero = false;

	void Start () {

        bar = GetComponent<VSBarScript>();


        if (isHero)
        {
            bar.ResetBar(VSModel.LIFE_HERO, 0);
        }
        else
        {
            bar.ResetBar(VSModel.LIFE_ENEMY, 0);
        }

	
	}
	

    public void setCurrentValue(float value)
    {
        bar.setCurrentValue(value);
    }
}
