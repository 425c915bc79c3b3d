/*
 * On start, swaps in the boss sprite when BOSS_VS is non-zero. On Shake, plays the poof effect,
 * vibrates, starts the duel music and sends a Shake message carrying three floats to the main
 * camera.
 */
using UnityEngine;

public class VSSignController : MonoBehaviour {

    GameManagerScript gameManager;

    public Sprite bossSign;
    public ParticleSystem poof;
	void Start () {
        gameManager = GameManagerScript.Instance;

        if(GameManagerScript.BOSS_VS != 0)
        {
            GetComponent<SpriteRenderer>().sprite =bossSign;
        }

	}
   public void Shake()
    {
        poof.Play();
        gameManager.Vibrate();
        GameObject.FindObjectOfType<GameVSController>().PlayMusic();
        Camera.main.SendMessage("Shake", new float[] { 0.05f, 0.3f, 0.1f });
    }

  

}
