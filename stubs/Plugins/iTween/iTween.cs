// Stand-in for the iTween plug-in (tweening): MoveTo and RotateTo with the keys "y", "z", "time" and
// "easetype". Each tween is an iTween component on the target that moves its world position, or turns
// its rotation the short way, to the target value over the time, frame by frame. "easeOutQuad" eases
// out; any other easetype runs linear. A new tween replaces one of the same kind on that object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private bool rotate;
	private Vector3 from;
	private Vector3 to;
	private float duration;
	private float elapsed;
	private bool easeOutQuad;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	private static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		foreach (iTween running in target.GetComponents<iTween>())
			if (running.rotate == rotate)
				Destroy(running);

		iTween tween = target.AddComponent<iTween>();
		tween.rotate = rotate;
		tween.from = rotate ? target.transform.eulerAngles : target.transform.position;
		tween.to = tween.from;
		if (args.ContainsKey("y"))
			tween.to.y = Target(tween.from.y, Convert.ToSingle(args["y"]), rotate);
		if (args.ContainsKey("z"))
			tween.to.z = Target(tween.from.z, Convert.ToSingle(args["z"]), rotate);
		tween.duration = Convert.ToSingle(args["time"]);
		tween.easeOutQuad = (string)args["easetype"] == "easeOutQuad";
	}

	// An angle is reached by the shorter way round.
	private static float Target(float from, float to, bool angle)
	{
		if (!angle)
			return to;
		float turn = (to - from) % 360f;
		if (turn > 180f)
			turn -= 360f;
		if (turn < -180f)
			turn += 360f;
		return from + turn;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		if (easeOutQuad)
			t = t * (2f - t);
		Vector3 value = from + (to - from) * t;
		if (rotate)
			transform.eulerAngles = value;
		else
			transform.position = value;
		if (t >= 1f)
			Destroy(this);
	}
}
