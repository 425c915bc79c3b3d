/*
 * Shows one leaderboard entry. Awake finds the child components, and Start copies the index,
 * score, name and avatar into them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRow : MonoBehaviour {

	public int index;
	public string score;
	/// <summary>
	/// This field hides the inherited name property, so assigning name through a LeaderboardRow
	/// reference sets the shown text, not the object's name.
	/// </summary>
	public string name;
	public Sprite avatar;

	public bool isReversed;

	private TypogenicText scoreObject;
	private TypogenicText indexObject;
	private Text nameObject;
	private SpriteRenderer avatarObject;

	void Awake() {
		scoreObject = transform.FindChild("score").gameObject.GetComponent<TypogenicText>();
		indexObject = transform.FindChild("index").gameObject.GetComponent<TypogenicText>();
		nameObject = transform.FindChild("name_canvas").gameObject.transform.FindChild("name").gameObject.GetComponent<Text>();
		avatarObject = transform.FindChild("avatar").gameObject.GetComponent<SpriteRenderer>();

	}

	void Start() {
		scoreObject.Text = score;
		// The index is padded to two digits, so 3 is shown as "03".
		indexObject.Text = index.ToString("00");
		nameObject.text = name;
		avatarObject.sprite = avatar;

		if(isReversed){
			// A scale of -1 on x mirrors the background horizontally.
			transform.FindChild("background").gameObject.transform.localScale = new Vector2(-1, 1);
		}
	}

	void Update () {
	
	}
}
