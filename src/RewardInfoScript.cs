/*
 * Shows a popup for the award in prizeForAds and fades it out. OnEnable picks the child that
 * matches the award kind and starts RewardAnimation. The animation makes the child's sprites and
 * text fully opaque, plays the fanfare and holds for one second. It then fades everything out and
 * deactivates this object, so the next activation replays it.
 */
using UnityEngine;
using System.Collections;

public class RewardInfoScript : MonoBehaviour {

    private GameObject _prize;
    private float alpha;
    private float target;

	void OnEnable () {

        // Kinds without a case leave _prize as it was, and on a first enable that is null.
        switch (GameManagerScript.Instance.prizeForAds)
        {
            case AwardKind.Meat:
                   {
                       _prize = transform.Find("bone_prize").gameObject;
                       break;
                   }
            case AwardKind.Extra_Life:
                   {
                       _prize = transform.Find("heart_prize").gameObject;
                       break;
                   }
            case AwardKind.Indestructibility:
                   {
                       _prize = transform.Find("indestructibility_prize").gameObject;
                       break;
                       
                   }
            case AwardKind.VS_Power:
                   {
                       _prize = transform.Find("vs_power_prize").gameObject;
                       break;
                   }
        }
       
        StartCoroutine(RewardAnimation());
	}
    IEnumerator RewardAnimation()
    {
        _prize.SetActive(true);
        SpriteRenderer[] sprites = _prize.GetComponentsInChildren<SpriteRenderer>();
        TypogenicText text = _prize.GetComponentInChildren<TypogenicText>();
        // The text's top-left colour is the base for the whole text, and the sprites are set to
        // plain white, replacing any tint.
        Color textColor = text.ColorTopLeft;
        Color spritesColor = Color.white;
        alpha = 1f;

        spritesColor.a = alpha;
        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.color = spritesColor;
        }
        textColor.a = alpha;
        text.setColor(textColor);

        GameManagerScript.Instance.PlayDinoSound(DinoRunner.SoundNames.Fanfar);

        yield return new WaitForSeconds(1f);

        while (alpha > 0f)
        {
            yield return 0;
            // Alpha falls by Time.deltaTime each frame, so the fade lasts about one second at any
            // frame rate; at 60 frames per second each step removes about 0.017.
            alpha = Mathf.MoveTowards(alpha, 0f, Time.deltaTime);
            spritesColor.a = alpha;
            foreach (SpriteRenderer sprite in sprites)
            {
                sprite.color = spritesColor;
            }
            textColor.a = alpha;
            text.setColor(textColor);
        }

        gameObject.SetActive(false);
    }
}
