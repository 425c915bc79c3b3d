/*
 * Draws a horizontal bar that grows out from its centre. Values below 50 show the texture slice
 * between the value and the midpoint, and values above 50 show the slice from the midpoint to the
 * value. Other scripts set CurrentValue, and a coroutine started on enable polls it every 0.1
 * seconds, rebuilding the sprite only when it differs from oldValue. Start caches the child
 * renderer and its original sprite and texture; every redraw slices from these, so Start must run
 * before the first redraw.
 */
using UnityEngine;
using System.Collections;

public class BarSpinGameScript : MonoBehaviour {

    public float MaxValue;
    public float CurrentValue;

    public float moveSmoothTime = 0.05f;

    private float oldValue;
    private float percentValue;
    private float pixelsToUnits = 100f;

    private SpriteRenderer barRenderer;
    private Sprite barSprite;
    private Texture2D barTexture;

    private float moveVelocity;

    // Use this for initialization
    void Start() {
        barRenderer = transform.Find("BarTexture").gameObject.GetComponent<SpriteRenderer>();
        barSprite = barRenderer.sprite;
        barTexture = barSprite.texture;
        Vector3 scale = transform.localScale; 
        //Fixed bug for Canvas
        transform.localScale = Vector3.one;
        transform.localScale = scale;
        ResetBar(50);
    }

    private void UpdateBar() {
        
        // Skipping equal values avoids creating a new Sprite on every poll. At exactly 50 neither
        // branch runs, so the shown sprite stays as it was while oldValue still advances.
        if (oldValue != CurrentValue) {
            if (CurrentValue < 50) {
                if (CurrentValue < 0) { CurrentValue = 0; }
                percentValue = (50 - CurrentValue) / 100;
                Rect spriteRect = barSprite.rect;
                // Example with CurrentValue 30: percentValue is 0.2, x moves right by 30% of the
                // width and the width shrinks to 20%, so the slice spans 30%–50% of the original;
                // the pivot (1, 0.5) anchors its right edge at the centre.
                spriteRect.x += spriteRect.width*(CurrentValue/100);
                spriteRect.width *= percentValue;

                Sprite tmpSprite = Sprite.Create(barTexture, spriteRect, new Vector2(1f, 0.5f), pixelsToUnits);
                barRenderer.sprite = tmpSprite;
            }
            else if (CurrentValue > 50) {
                if (CurrentValue > 100) { CurrentValue = 100; }
                percentValue = (CurrentValue - 50) / 100;
                Rect spriteRect = barSprite.rect;
                // Example with 80: percentValue is 0.3, so the slice spans 50%–80%, and the pivot
                // (0, 0.5) anchors its left edge at the centre.
                spriteRect.x += spriteRect.width / 2;
                spriteRect.width *= percentValue;

                Sprite tmpSprite = Sprite.Create(barTexture, spriteRect, new Vector2(0f, 0.5f), pixelsToUnits);
                barRenderer.sprite = tmpSprite;
            }
            oldValue = CurrentValue;
        }
    }
    //--------------------------------------------------------------

    /* реализуем update раз в фиксированный период времени */

    void OnEnable() { StartCoroutine(UpdateCoroutine()); }
    IEnumerator UpdateCoroutine() {

        // Waiting one frame lets Start, which runs after OnEnable, cache barSprite before the
        // first redraw.
        yield return 0;
        UpdateBar();

        while (true) {
            yield return new WaitForSeconds(0.1f);
            UpdateBar();
        }
    }//----------------------------------------------------------------------



    /* Public func */
    public void setCurrentValue(float value) {
        CurrentValue = value;
    }

    public void ResetBar(float value) {
        // Setting oldValue as well stops the next poll from rebuilding the sprite. This path
        // always uses the below-50 slicing, so a value of 50 yields a zero-width slice.
        CurrentValue = oldValue = value;
        percentValue = (50 - CurrentValue) / 100;
        Rect spriteRect = barSprite.rect;
        spriteRect.x += spriteRect.width * (CurrentValue / 100);
        spriteRect.width *= percentValue;

        Sprite tmpSprite = Sprite.Create(barTexture, spriteRect, new Vector2(1f, 0.5f), pixelsToUnits);
        barRenderer.sprite = tmpSprite;
    }
}
