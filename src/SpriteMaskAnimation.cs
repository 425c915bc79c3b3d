/*
 * Shows a fill level by cropping the renderer's original sprite from the left. The width is
 * CurrentValue / MaxValue, clamped to 0..1, on a sprite pivoted at its left edge. In SHOW, Update
 * eases a shown value toward CurrentValue and rebuilds the sprite when the two differ. ShowSprite
 * fills to 100 and, after hideAfterTime, switches to HIDE, which fades the color and then sets it
 * clear. SetValue and ResetBar need the sprite that Start caches.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Jalrovex's_Scripts/VersusBattle/SpriteMaskAnimation")]
public class SpriteMaskAnimation : MonoBehaviour 
{
		public enum AnimationType
		{
			LeftToRight
		};
		
		private enum ObjectState
		{
			SHOW,
			HIDE,
			NONE
		};
		
		public float MaxValue;
		public float CurrentValue;
		public float StartValue;
		
		float oldValue = 0;
		float pixelsToUnits = 100;

		private SpriteRenderer renderer;
		private Sprite sprite;
		private Texture2D texture;

		float moveVelocity = 0;
		public float moveSmoothTime = 0.05f; 
		
		AnimationType currentState;
		ObjectState objectState;
		
		private Vector3 basePosBar;
		private Color baseColor;
	
		void Start () 
		{
			renderer = GetComponent<SpriteRenderer>();
			sprite = renderer.sprite;
			texture = sprite.texture;
			baseColor = renderer.color;

			Vector3 originalScale = transform.localScale;
			transform.localScale = Vector3.one;
			basePosBar = renderer.gameObject.transform.position;
			transform.localScale = originalScale;
			
		}
		
		void OnEnable()
		{
			// The first enable comes before Start, while renderer is still null. Only later
			// enables reset to StartValue.
			if(renderer != null)
			{
				SetValue(StartValue);
			}
		}
		void UpdateBar()
		{
			switch(objectState)
			{
			case ObjectState.SHOW:
				
				
				if(oldValue != CurrentValue)
				{
					Rect spriteRect = sprite.rect;
					
					// SmoothDamp moves the shown value part way toward CurrentValue each frame,
					// with about 0.05 s smoothing, so the bar glides instead of jumping.
					oldValue = Mathf.SmoothDamp(oldValue,CurrentValue,ref moveVelocity,moveSmoothTime);
					float p = oldValue/MaxValue;
					
					p = Mathf.Max(0,p);
					p = Mathf.Min(p,1);
					
					// For example, 25 of 100 on a 400-pixel sprite keeps 100 pixels. The left
					// pivot keeps the start edge fixed.
					spriteRect.width = spriteRect.width*p;
					
					Sprite funSprite = Sprite.Create(texture, spriteRect,new Vector2(0, 0.5f),pixelsToUnits);
					
					if(renderer.sprite != sprite) Destroy(renderer.sprite);
					renderer.sprite = funSprite;
					
				}
				break;
			case ObjectState.HIDE:
				fadeSpriteToClear();
				
				if(renderer.color.a <= 0.05f)
				{
					objectState = ObjectState.NONE;
					clearFade();
				}
				break;
			}
		}

		private void fadeSpriteToClear()
		{
			// Each frame removes a share of the remaining color, so the fade slows down. At 60
			// fps, alpha takes about six seconds to reach the 0.05 cut-off, where it snaps clear.
			renderer.color = Color.Lerp(renderer.color, Color.clear, 0.5f * Time.deltaTime);
		}
		
		public void clearFade()
		{
			renderer.color = Color.clear;
		}
		
		void Update ()
		{
			UpdateBar();
		}
		
		public void setCurrentValue(float value)
		{
			CurrentValue = value;
		}
		
		public void ResetBar (float newMaxValue, float value)
		{
			MaxValue = newMaxValue;
			// The shift is from the position cached at Start, so each call puts the renderer left of
			// it by the sprite's half-width in world units.
			renderer.gameObject.transform.position = basePosBar - new Vector3(sprite.bounds.max.x*transform.lossyScale.x,0);

			CurrentValue = oldValue = value;
			Rect spriteRect = sprite.rect;
			
			float p = value/MaxValue;
			
			p = Mathf.Max(0,p);			
			p = Mathf.Min(p,1);
			
			spriteRect.width = spriteRect.width*p;
			Sprite funSprite = Sprite.Create(texture, spriteRect,new Vector2(0.0f, 0.5f),pixelsToUnits);

			renderer.sprite = funSprite;
			SetValue(CurrentValue);

		}
		
		public void SetValue(float value)
		{
			Rect spriteRect = sprite.rect;
			// Setting both values skips smoothing and shows the new level at once.
			oldValue = CurrentValue = value;
			float p  = oldValue/MaxValue;

			p = Mathf.Max(0,p);			
			p = Mathf.Min(p,1);
			
			spriteRect.width = spriteRect.width*p;

			Sprite funSprite = Sprite.Create(texture, spriteRect,new Vector2(0, 0.5f),pixelsToUnits*(1));
			
			renderer.sprite = funSprite;
		}
		
		public void ShowSprite(AnimationType animType, float animSpeed, float hideAfterTime)
		{
			CurrentValue = 100;
			objectState = ObjectState.SHOW;
			renderer.color = baseColor;
			StopAllCoroutines();
			StartCoroutine(HideSprite(hideAfterTime));
		}

		IEnumerator HideSprite(float wait)
		{
			yield return new WaitForSeconds(wait);
			objectState = ObjectState.HIDE;
		}
}
