/*
 * Runs the info popup window. Callers must set iconSprite, titleText and descriptionText before
 * activating it, because OnEnable reads them into the child icon and texts. OnEnable also resets
 * the scale, the shaked flag and the sprite, and replays the exit puff. While the scale differs
 * from one, Update eases it toward one; the first frame it is at one after an enable, the broken
 * sprite is swapped in after a short delay. All timing uses IndependentTime, including stepping
 * the particle system by hand.
 */
using UnityEngine;
using System.Collections;

public class PopupWindow : MonoBehaviour {
    private bool shaked;
    private ParticleSystem poofEffect;

    public Sprite startSprite;
    public Sprite brokenSprite;

    private SpriteRenderer spriteRenderer;

    private SpriteRenderer iconRenderer;
    public Sprite iconSprite;

    public string titleText;
    public string descriptionText;

    public float speed = 30.0f;
    public bool brokeSprite = true;

    private void OnEnable()
    {
        shaked = false;
        transform.localScale = new Vector3(1, 1, 1);

        poofEffect = transform.FindChild("ExitPoof").GetComponent<ParticleSystem>();
        poofEffect.Play();

        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = startSprite;

        // Set icon
        iconRenderer = transform.FindChild("Icon").GetComponent<SpriteRenderer>();
        iconRenderer.sprite = iconSprite;

        // Set texts
        transform.FindChild("Texts").transform.FindChild("TitleText").GetComponent<TypogenicText>().Set(titleText);
        transform.FindChild("Texts").transform.FindChild("DescriptionText").GetComponent<TypogenicText>().Set(descriptionText);
    }

	// Update is called once per frame
	void Update () {
        if (transform.localScale != Vector3.one)
        {
            // The step shrinks as x nears 0.5, e.g. speed 30, deltaTime 0.02 and x 0.8 give
            // 30*0.02*0.3 = 0.18 per frame.
            float scaleR = speed * IndependentTime.deltaTime * (transform.localScale.x - 0.5f);
            transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, scaleR);
        }
        else
        {
            if (!shaked)
            {
                // The flag is set before the coroutine starts, so the sprite swap runs at most
                // once per enable; OnEnable clears it again.
                shaked = true;
                if (brokeSprite)
                {
                    StartCoroutine(Broke(0.2f));
                }
            }
        }

        // With restart false, each frame adds IndependentTime.deltaTime to the puff, so it
        // advances on that clock.
        poofEffect.Simulate(IndependentTime.deltaTime, true, false);
	}

    private IEnumerator Broke(float delay)
    {
        float start = 0;
        // Counts IndependentTime one frame at a time until delay has passed, e.g. about 0.2 s for
        // Update's call, then swaps the sprite.
        while ((start += IndependentTime.deltaTime) < delay)
        {
            yield return 0;
        }

        spriteRenderer.sprite = brokenSprite;
    }
}
