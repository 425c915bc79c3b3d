/*
 * Applies a randomly chosen entry of Sprites to the SpriteRenderer, if there is one, every time
 * the object is enabled.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] Sprites = new Sprite[3];

    int spriteVersion = 0;

    void OnEnable()
    {
        LoadRandomSprite();
    }

    public void LoadRandomSprite()
    {
        // The integer Random.Range excludes its upper bound, so the index always falls within the
        // array.
        spriteVersion = Random.Range(0, Sprites.Length);
        if(GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().sprite = Sprites[spriteVersion];
        }
    }
}
