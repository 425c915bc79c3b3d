using UnityEngine;

/// <summary>
/// Keeps the object at the top-left corner of the main camera's view, moved right by
/// horizontalMargin and down by verticalMargin (a negative margin puts it off screen).
/// It is placed on start; with enabledWhilePlaying it follows margin changes every frame.
/// </summary>
public class ScreenRelativePosition : MonoBehaviour {

	public float verticalMargin;
	public float horizontalMargin;
	public bool enabledWhilePlaying;

	void Start()
	{
		place();
	}

	void LateUpdate()
	{
		if (enabledWhilePlaying)
			place();
	}

	private void place()
	{
		Camera cam = Camera.main;
		float halfHeight = cam.orthographicSize;
		float halfWidth = halfHeight * cam.aspect;
		Vector3 camPosition = cam.transform.position;

		transform.position = new Vector3(camPosition.x - halfWidth + horizontalMargin, camPosition.y + halfHeight - verticalMargin, transform.position.z);
	}
}
