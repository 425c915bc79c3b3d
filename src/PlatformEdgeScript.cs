/*
 * Chooses the sprite of a platform edge piece and shifts the sprite child so it lines up; the
 * offset table runs parallel to Sprites.
 */
using UnityEngine;
using System.Collections;

public class PlatformEdgeScript : MonoBehaviour {

    public bool left = true;
    float[] xTransform = new float[] { 0, -1f, -0.95f, 0.48f, 1.39f };
    int spriteVersion;
    public SpriteRenderer spriteRenderer;
    public Transform SpriteTransform;
    public Sprite[] Sprites = new Sprite[5];


    /// <summary>
    /// If no sprite is set on enable, the coroutine waits 0.1 s and loads the default only if none
    /// was assigned meanwhile.
    /// </summary>
    void OnEnable() {
        if (spriteRenderer.sprite == null) {
            StartCoroutine(LoadDefaultCoroutine());
        }
    }

    IEnumerator LoadDefaultCoroutine() {
        yield return new WaitForSeconds(0.1f);
        if (spriteRenderer.sprite == null) {
            LoadDefaultSprite();
        }
    }

    public void LoadDefaultSprite() {
        spriteRenderer.sprite = Sprites[0];
        SpriteTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Int Random.Range excludes its upper bound. A left piece on a platform longer than 4 picks
    /// index 0–4; otherwise length over 2 picks 0–3, and anything else picks 0–2. The method
    /// returns 1 for index 4 and 0 otherwise. Right pieces sit 0.05 further along x.
    /// </summary>
    public int LoadRandomSprite(int PlatformLength) {
        int rand;
        if (PlatformLength > 4 && left)
            rand = Random.Range(0, 5);
        else if (PlatformLength > 2)
            rand = Random.Range(0, 4);
        else
            rand = Random.Range(0, 3);
        spriteRenderer.sprite = Sprites[rand];
        if (left)
            SpriteTransform.localPosition = new Vector3(xTransform[rand], 0, -0.25f);
        else SpriteTransform.localPosition = new Vector3(xTransform[rand] + 0.05f, 0, -0.25f);
        if (rand == 5)
            return 2;
        if (rand == 4)
            return 1;
        return 0;
    }
}
