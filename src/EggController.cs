/*
 * Animation-event handlers for an egg whose first child is the intact egg and whose second child
 * is the crack overlay. unhide reveals the egg, showCrack plays the crack sound and shows the
 * overlay, hide plays the sound and fades the egg out, and showShake spawns a shake-line effect.
 */
using UnityEngine;

public class EggController : MonoBehaviour
{
    public AudioClip soundCrack;
    public GameObject lineShakePrefab;

    public void unhide()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
        transform.GetChild(0).GetComponent<Animator>().enabled = true;
    }

    public void hide()
    {
        audio.PlayOneShot(soundCrack);
        transform.GetChild(0).GetComponent<Animator>().Play("FadeOut");
        transform.GetChild(1).GetComponent<Animator>().enabled = true;
    }

    public void showCrack()
    {
        audio.PlayOneShot(soundCrack);
        transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
    }

    public void showShake()
    {
        Instantiate(lineShakePrefab);
    }
}
