/*
 * Moves the camera after each frame toward a point ahead of and above a target, smoothing x and y
 * separately and clamping y. It also offers shake, zoom and target switching. The horizontal lead
 * is followTranslateVector: setFollowMode sets it at once, while returnToFollowMode eases it
 * through the self-restarting MoveTo coroutine. SetFollowTarget finds the hero or the chasing
 * enemy by component type. With no target, the camera keeps aiming at the last known position.
 * Shake and zoom also run as coroutines that restart themselves each frame until done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Camera2DFollow : MonoBehaviour {

	float maxY = 25.0f;
	float minY = -1.4f;
	float centerY = 1.0f;
	float cameraYMove = 0.75f;
	
	public enum FollowModes {standard, chasing, escaping}
	FollowModes followMode;
	public enum FollowTarget {HERO, ENEMY, NONE}
	public Transform target;
	float positionZ;

	float followTranslateVector = 2.5f;

	float lastDistanceX;

	Vector3 lastTargetPosition;
	Vector3 currentVelocity;
	Vector3 lookAheadPos;

	public float shake = 0f;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;

	float zoomInitial = 5.12f;
	float zoomDuration = 0.05f;
	float zoomStartTime = 0.0f;
	float baseCameraSize = 5.12f;
	
	void Start()
	{
		// Falls back to the hero when no target is assigned, then detaches from any parent so the
		// camera moves on its own.
		if(target == null) SetFollowTarget(FollowTarget.HERO);
		lastTargetPosition = target.position;
		positionZ = transform.position.z;
		transform.parent = null;
	}

	Vector3 newPos = new Vector3 ();

	void LateUpdate()
	{
		Vector3 targetPos;
		if (target) targetPos = target.position;
		else targetPos = lastTargetPosition;

		Vector3 followPos = targetPos;
		// In standard mode the lead is 2.5 + 6 = 8.5 units ahead of the target.
		followPos.x += (followTranslateVector+6);

		float targetHeight = Mathf.Abs(followPos.y+2.5f);

		// Height is measured from y = -2.5 and taken as an absolute value. For a target at y 0,
		// the height is 2.5, which gives -1.25 + (2.5/7.5)*2 ≈ -0.58.
		followPos.y = -1.25f + (targetHeight/7.5f)*2;

		if (targetHeight > 7.5f) 
		{
			// Above 7.5 height the camera also tracks the target's y. At y 6, the height is 8.5,
			// giving about 1.02 + 6 - 4.8 ≈ 2.22.
			followPos.y = followPos.y + targetPos.y - 4.8f;
		}
			

		// x is damped over 0.5 s and y over a faster 0.2 s. y is then clamped to -1.4..25, z is
		// fixed at -100, and a NaN y falls back to centerY.
		newPos.x = Mathf.SmoothDamp(transform.position.x, followPos.x, ref currentVelocity.x, 0.5f);
		newPos.y = Mathf.SmoothDamp(transform.position.y, followPos.y, ref currentVelocity.y, 0.2f);
		newPos.y = Mathf.Clamp(newPos.y, minY, maxY);
		newPos.z = -100;
		if (float.IsNaN(newPos.y)) newPos.y = centerY;

		transform.position = newPos;
		lastTargetPosition = targetPos;
	}

	public void Shake (IList<float> array)
	{
		// Expects at least three values: shake time budget, offset radius and decay rate. The
		// shake runs only when the settings enable camera shake.
		shake = array[0];
		shakeAmount = array[1];
		decreaseFactor = array[2];
		
		if(GameManagerScript.Instance.settings.CameraShakeEnabled) StartCoroutine("MakeShake");
	}

	public void StopShake()
	{
		StopCoroutine("MakeShake");
	}
	
	/// <summary>
	/// Each pass waits a frame and offsets the position by a random point within radius
	/// shakeAmount. It then spends IndependentTime.deltaTime * decreaseFactor of the budget and
	/// restarts itself by name, which is how StopShake can halt it.
	/// </summary>
	private IEnumerator MakeShake ()
	{
		yield return 0;
		if(shake > 0)
		{
			transform.position = transform.position + Random.insideUnitSphere * shakeAmount;
			shake -= IndependentTime.deltaTime * decreaseFactor;
			StartCoroutine ("MakeShake");
		}
	}

	public void setFollowMode (FollowModes mode)
	{
		followMode = mode;
		switch(followMode)
		{
		case FollowModes.chasing:
			followTranslateVector = 3.5f;
			break;
		case FollowModes.standard:
			followTranslateVector = 2.5f;
			break;
		case FollowModes.escaping:
			followTranslateVector = -4.5f;
			break;
		}
	}
	/// <summary>
	/// Unlike setFollowMode, this eases the lead toward the mode's value. Going from escaping -4.5
	/// to standard 2.5 covers 7 units at 10 per second, about 0.7 s.
	/// </summary>
	public void returnToFollowMode(FollowModes mode = FollowModes.standard)
	{
		followMode = mode;
		float translateToValue;
		switch(followMode)
		{
		case FollowModes.chasing:
			translateToValue = 3.5f;
			break;
		case FollowModes.standard:
			translateToValue = 2.5f;
			break;
		case FollowModes.escaping:
			translateToValue = -4.5f;
			break;
		default:
			translateToValue = 2.5f;
			break;
		}
		StartCoroutine(MoveTo(translateToValue));
	}
	private IEnumerator MoveTo(float value)
	{
		if(followTranslateVector!=value){
			yield return 0;
			// MoveTowards never overshoots, so the lead eventually equals the target value exactly
			// and the chain ends.
			followTranslateVector = Mathf.MoveTowards(followTranslateVector, value, ((10)*Time.deltaTime));
			StartCoroutine(MoveTo(value));
		}
	}

	public void SetFollowTarget (FollowTarget newTarget = FollowTarget.HERO)
	{
		// HERO and ENEMY both reset the lead toward standard. NONE leaves target null, so
		// LateUpdate holds the last target position.
		switch(newTarget)
		{
		case FollowTarget.HERO:
			target = FindObjectOfType<Platformer2DUserControl>().transform;
			returnToFollowMode(FollowModes.standard);
			break;
		case FollowTarget.ENEMY:
			target = FindObjectOfType<EnemyChasingController>().transform;
			returnToFollowMode(FollowModes.standard);
			break;
		case FollowTarget.NONE:
			target = null;
			break;
		}
	}
	public void DelayCameraFollowTarget (float delay, FollowTarget newTarget)
	{
		StartCoroutine(DelayFollowTarget(delay, newTarget));
	}
	private IEnumerator DelayFollowTarget (float wait, FollowTarget newTarget)
	{
		yield return new WaitForSeconds(wait);
		SetFollowTarget(newTarget);
		yield break;
	}

	public void ZoomCamera (float camSize = 5.12f, bool isIndependentTime = false)
	{
		// The current size is the start of the zoom. The scaled path measures elapsed Time.time,
		// while the independent path accumulates IndependentTime.deltaTime from zero.
		zoomInitial = camera.orthographicSize;
		if (isIndependentTime) 
		{
			zoomStartTime = 0.0f;
			StartCoroutine(ZoomToIndependentTime(camSize));
		}
		else 
		{
			zoomStartTime = Time.time;
			StartCoroutine(ZoomTo(camSize));
		}
	}

	private IEnumerator ZoomTo (float camSize)
	{
		yield return 0;
		if(camera.orthographicSize != camSize)
		{
			float t = (Time.time - zoomStartTime)  / zoomDuration;
			// SmoothStep clamps t to 1, so once 0.05 s have passed the size equals camSize exactly
			// and the chain stops.
			camera.orthographicSize = Mathf.SmoothStep(zoomInitial, camSize, t);
			StartCoroutine (ZoomTo(camSize));
		}
	}
	
	private IEnumerator ZoomToIndependentTime (float camSize)
	{
		if(camera.orthographicSize != camSize)
		{
			yield return 0;
			float t = (zoomStartTime += IndependentTime.deltaTime) / zoomDuration;
			camera.orthographicSize = Mathf.SmoothStep(zoomInitial, camSize, t);
			StartCoroutine (ZoomToIndependentTime(camSize));
		}
	}

	public void SetBaseCameraSize ()
	{
		// Returns the camera to the default size of 5.12.
		camera.orthographicSize = baseCameraSize;
	}
}
