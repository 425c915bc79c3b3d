using UnityEngine;

public class VerticalCameraFollowScript : MonoBehaviour
{
	public float relativeDistance = 0.1f;

	private float startY;
	private float cameraY;
	private Transform cameraTransform;

	// Use this for initialization
	void Start()
	{
        cameraTransform = Camera.main.transform;
		this.startY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update()
	{
		transform.position = new Vector3 (transform.position.x, this.startY - cameraTransform.position.y * relativeDistance, transform.position.z);
	}
}
