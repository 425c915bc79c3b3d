/*
 * Turns circular finger drags around the spinner into power on the shared BarSpinGameScript bar.
 * Each running frame it turns the finger position into an angle around the object's screen
 * position and charges the bar when that angle falls. The bar also drains by decreaseFactor every
 * frame. The bar level sets the background animation speed and the light alpha, and
 * spinPointContainer eases toward lastAngle. At 0 the spinner sends GameOver to its parent, and at
 * 100 it sends SuperAttack; both stop it until Init runs again.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Dino_Runner/VersusBattle/Spinner/Spinner")]
public class Spinner : MonoBehaviour {

	private bool isRun;

	
	private Color colorLight = Color.white;

	private GameObject spinPoint;
	private GameObject spinPointContainer;
	private GameObject bg;
	private SpriteRenderer bgLightRenderer;
	private Animator bgAnim;

	private float touchAngle;
	private float lastAngle;
	private float newAngle;

	private float decreaseFactor = 0.1f;
	private float increaseFactor = 0.03f;
	
	private bool isRightSide;
	private bool isLastSideRight;
	
	private Camera camera;

	private BarSpinGameScript bar;

	void Start () 
	{
		
	}
	
	void Awake()
	{
		camera = Camera.main;
		spinPoint = GameObject.Find("spinPoint");
		spinPointContainer = GameObject.Find("spinPointContainer");
		bg = GameObject.Find("bgContainer");
		bgAnim = bg.GetComponent<Animator>();
		bgLightRenderer = GameObject.Find("bgLight").GetComponent<SpriteRenderer>();
		bar = GameObject.Find("PowerBarSpinGame").GetComponent<BarSpinGameScript>();
		
		// Charge per degree of sweep. At normal, 0.03 means a 90-degree sweep adds 2.7.
		switch(VSDifficultLevel.VS_DIFFICULT_LVL)
		{
			case VSDifficultLevel.gamesDifficultLevel.veryEasy:
				increaseFactor = 0.05f;
				break;
			case VSDifficultLevel.gamesDifficultLevel.easy:
				increaseFactor = .04f;
				break;
			case VSDifficultLevel.gamesDifficultLevel.normal:
				increaseFactor = 0.03f;
				break;
			case VSDifficultLevel.gamesDifficultLevel.hard:
				increaseFactor = 0.02f;
				break;
			case VSDifficultLevel.gamesDifficultLevel.veryHard:
				increaseFactor = 0.01f;
				break;
			case VSDifficultLevel.gamesDifficultLevel.impossible:
				increaseFactor = 0.005f;
				break;
			
		}
		
	}

	IEnumerator UpdateSpinner()
	{
		yield return new WaitForSeconds(0.05f);
	}

	void Update () 
	{
		if(isRun && Time.timeScale != 0)
		{
			if(Finger.state == Finger.State.MOVED)
			{				
				// v2 runs from the finger to the spinner centre in screen space. Vector2.Angle
				// gives 0 to 180 against straight down, and the cross product's z sign picks the
				// half, so the result covers 0 to 360.
				Vector2 v2 = camera.WorldToScreenPoint(transform.position) - Finger.position;
				touchAngle = Vector2.Angle(v2,-Vector2.up);

				Vector3 crossProduct = Vector3.Cross(v2,-Vector2.up);

				if(crossProduct.z > 0)
				{
					touchAngle = 360 - touchAngle;
					isRightSide = true;
				}
				else
				{
					isRightSide = false;
				}
				

				newAngle = lastAngle + touchAngle;

				// Changing halves crosses a seam where the angle jumps, for example near 0 and
				// 360. lastAngle is re-based there, so that move earns nothing.
				if(isLastSideRight != isRightSide)
				{
					lastAngle = touchAngle;
				}
				else
				{
					// Only a falling angle charges the bar. A rising angle leaves lastAngle in
					// place, so backtracking must be undone before charging resumes.
					if(lastAngle - touchAngle > 0)
					{
						bar.CurrentValue += (lastAngle - touchAngle) * increaseFactor;
						lastAngle = touchAngle;
					}
				}

				isLastSideRight = isRightSide;
				
			}

			else if(Finger.state == Finger.State.BEGAN)
			{
				Vector2 v2 = camera.WorldToScreenPoint(transform.position) - Finger.position;
				touchAngle = Vector2.Angle(v2,-Vector2.up);

				Vector3 crossProduct = Vector3.Cross(v2,-Vector2.up);
				if(crossProduct.z > 0)
				{
					touchAngle = 360 - touchAngle;
					isLastSideRight = true;
				}
				else
				{
					isLastSideRight = false;
				}

				lastAngle = touchAngle;
				newAngle = 0;
			}
			else if(Finger.state == Finger.State.STATIONARY)
			{
			}

			else
			{
				// With the finger in any other state, lastAngle drifts by up to 10 degrees a
				// frame, scaled by fill. At a bar of 50 it drops 5.
				lastAngle -= 10 * (bar.CurrentValue/100);
			}

			
			if(bar.CurrentValue <= 0)
			{
				bar.CurrentValue = 0;
				isRun = false;
				transform.parent.gameObject.SendMessage("GameOver");
			}


			// Between 0 and 100 the drain applies every running frame, so at 60 fps decreaseFactor 0.1
			// removes 6 per second.
			else if(bar.CurrentValue >= 100)
			{
				isRun = false;
				transform.parent.gameObject.SendMessage("SuperAttack");
			}
			else
			{
				bar.CurrentValue -= decreaseFactor;
			}


			// The 0.01 offset keeps the background animation moving on an empty bar.
			bgAnim.speed = bar.CurrentValue/100+.01f ;
			SetLightAlpha(bar.CurrentValue/100);

			RotatePoint(lastAngle);
		}
	}

	void RotatePoint(float angle)
	{
		// Covering half the remaining rotation each frame smooths the pointer's jumps.
		spinPointContainer.transform.rotation = Quaternion.Lerp(spinPointContainer.transform.rotation,Quaternion.AngleAxis(angle,Vector3.forward),0.5f);
		
	}

	public void ResetSpinner()
	{

		SetLightAlpha(1);
		spinPointContainer.transform.rotation = Quaternion.AngleAxis(0,Vector3.forward);
		bar.ResetBar(50);
		lastAngle = touchAngle = 0;
		
	}
	
	private void SetLightAlpha(float value)
	{
		colorLight.a = value;
		bgLightRenderer.color = colorLight;
	}

	public void Init()
	{
		StopAllCoroutines();
		isRun = true;
	}


	public float GetEffectivenes()
	{
		// Maps bar 0 to 100 onto 0.5 to 1.5. For example, a full bar gives 1.5.
		return (1+bar.CurrentValue/100)-0.5f;
	}
}
