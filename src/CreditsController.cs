using UnityEngine;

public class CreditsController : MonoBehaviour
{
	public float scrollSpeed = 5f;
	private bool scrolling = true; //Whether or not the credits are actively displayed
	private ScreenRelativePosition aboutPosition; //About position component
	private float lastMouseTouchY; //Previous Y position of the mouse or touch
	private float outMargin = -5f; //Horizontal position where the credits start
	private float aboutSize; //Total credits size
	private bool reset = false;

	void Awake ()
	{
		aboutPosition = transform.Find ("AboutText").GetComponent<ScreenRelativePosition>();
	}

	void OnEnable()
	{
		aboutPosition.horizontalMargin = outMargin; //Reset the credits position
	}

	//If the credits line is at its end and off screen then end the credits
	void Update()
	{
		if (scrolling) //Only scroll if the credits should be displayed
		{
			float movementAmount = scrollSpeed * Time.deltaTime; //Calculate the total amount to scroll

			aboutPosition.horizontalMargin = Mathf.MoveTowards(aboutPosition.horizontalMargin, float.PositiveInfinity, movementAmount); //Slowly move the text

			if (aboutPosition.horizontalMargin > outMargin + aboutSize + 10f) //Check if the end has been reached
			{
				scrolling = false; //Stop the credits from scrolling
				EndCredits(); //Progress the game
			}
		}
	}

	void Start()
	{
		aboutPosition.enabledWhilePlaying = true; //Ensure credits can display during the game

		aboutSize = aboutPosition.renderer.bounds.max.y - aboutPosition.renderer.bounds.min.y + 2 * Camera.main.orthographicSize; //Calculate the total size of the text (since it is displayed sideways, have to use this terrible equation)

		aboutPosition.horizontalMargin = outMargin; //Set initial position
	}

	//Notify the outro controller that the credits have ended
	void EndCredits()
	{
		Camera.main.GetComponent<OutroGameController>().EndCredits();
	}
}
