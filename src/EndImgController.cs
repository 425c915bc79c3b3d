/*
 * Shake fires the poof particles, device vibration, the poof sound and a camera shake message
 * together; the float array is passed as that message's single argument.
 */
using UnityEngine;

public class EndImgController : MonoBehaviour {


    public ParticleSystem poof;

    //--------------------------------------------------------------------------

    /* 
     * эффект вибрации, частицы  
     */ 
    public void Shake() {
        poof.Play();
        GameManagerScript.Instance.Vibrate();
        GameManagerScript.Instance.PlaySoundEffect(DinoRunner.SoundNames.Poof);

        Camera.main.SendMessage("Shake", new float[] { 0.05f, 0.3f, 0.1f });
    }

}
