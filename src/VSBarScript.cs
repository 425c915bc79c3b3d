/*
 * Draws a value as a left-anchored crop of the BarTexture child's sprite, with width CurrentValue
 * / MaxValue clamped to 0..1. Callers change CurrentValue directly or through setCurrentValue. A
 * coroutine started on each enable redraws only when the value changed, so changes appear up to
 * 0.1 s late. SetValue and ResetBar redraw at once. In tutorial mode, Start resets the bar to 0 of
 * 100.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Jalrovex's_Scripts/VersusBattle/VSBarScript")]
public class VSBarScript : MonoBehaviour 
{
		public float MaxValue;
		public float CurrentValue;
		public float StartValue = 25;
		
		float oldValue = 0;
		float pixelsToUnits = 100;

		private SpriteRenderer barRenderer;
		private Sprite barSprite;
		private Texture2D barTexture;

		float moveVelocity = 0;
		public float moveSmoothTime = 0.05f; 

		public bool isTutorial;
		
		private Vector3 basePosBar;
	
		void Start () 
		{
			barRenderer = transform.Find("BarTexture").GetComponent<SpriteRenderer>();
			barSprite = barRenderer.sprite;
			barTexture = barSprite.texture;

			Vector3 originalScale = transform.localScale;
			transform.localScale = Vector3.one;
			basePosBar = barRenderer.gameObject.transform.position;
			transform.localScale = originalScale;

			if(isTutorial)
			{
				ResetBar(100,0);
			}
			
		}
		
		void OnEnable()
		{
			// The first enable precedes Start, so the reset is skipped. The coroutine still
			// starts, and its first redraw waits one frame, which comes after Start has cached the
			// sprite.
			if(barRenderer != null)
			{
				SetValue(StartValue);
			}
			StartCoroutine(UpdateCoroutine());
		}
		void UpdateBar()
		{
			if(oldValue != CurrentValue)
			{
				Rect spriteRect = barSprite.rect;
				oldValue = CurrentValue;
				// For example, 30 of 120 keeps a quarter of the sprite's pixel width.
				float p = CurrentValue/MaxValue;
				p = Mathf.Clamp(p,0,1);
				
				spriteRect.width = spriteRect.width*p;
				
				Sprite funSprite = Sprite.Create(barTexture, spriteRect,new Vector2(0, 0.5f),pixelsToUnits);
				
				barRenderer.sprite = funSprite;
				
			}
		}
		
		IEnumerator UpdateCoroutine() 
		{
			yield return 0;
			UpdateBar();
			while(true)
			{
				yield return new WaitForSeconds(0.1f);
				UpdateBar();
			}
		}
		
		public void setCurrentValue(float value)
		{
			CurrentValue = value;
		}
		
		public void ResetBar (float newMaxValue, float value)
		{
			MaxValue = newMaxValue;
			// The shift is relative, so each call moves the bar left again by the sprite's
			// half-width in world units.
			barRenderer.gameObject.transform.position = barRenderer.gameObject.transform.position - new Vector3(barSprite.bounds.max.x*transform.lossyScale.x,0);

			CurrentValue = oldValue = value;
			Rect spriteRect = barSprite.rect;
			
			float p = value/MaxValue;
			
			p = Mathf.Max(0,p);			
			p = Mathf.Min(p,1);
			
			spriteRect.width = spriteRect.width*p;
			Sprite funSprite = Sprite.Create(barTexture, spriteRect,new Vector2(0.0f, 0.5f),pixelsToUnits);

			barRenderer.sprite = funSprite;
			SetValue(CurrentValue);

			
		}
		
		public void SetValue(float value)
		{
			Rect spriteRect = barSprite.rect;
			oldValue = CurrentValue = value;
			float p  = oldValue/MaxValue;

			p = Mathf.Max(0,p);			
			p = Mathf.Min(p,1);
			
			spriteRect.width = spriteRect.width*p;

			Sprite funSprite = Sprite.Create(barTexture, spriteRect,new Vector2(0, 0.5f),pixelsToUnits);
			
			barRenderer.sprite = funSprite;
		}
}
