/*
 * Displays one level's best result. Awake caches the fangs and text components of the children,
 * and Start writes the rank, level, score and time into them.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreRow : MonoBehaviour {

	public int rank;
	public int level;
	public int score;
	public int time;

	private Fangs fangs;
	private Text levelObj;
	private Text scoreObj;
	private Text timeObj;

	void Awake() {
		fangs = transform.FindChild("fangs").gameObject.GetComponent<Fangs>();

		GameObject level_canvas = transform.FindChild("level_canvas").gameObject;
		levelObj = level_canvas.transform.FindChild("lvl").gameObject.GetComponent<Text>();
		scoreObj = level_canvas.transform.FindChild("points").gameObject.GetComponent<Text>();
		timeObj = level_canvas.transform.FindChild("time").gameObject.GetComponent<Text>();
	}

	void Start () {
		fangs.rank = rank;
		// The custom format gives, for level 7, the text "LV 7".
		levelObj.text = level.ToString("LV 0");
		scoreObj.text = score.ToString();
		int seconds;
		// Example: 125 seconds gives 2 minutes and 5 seconds, shown as "02:05".
		int minutes = time / 60;
		seconds = time % 60;

		timeObj.text = minutes.ToString("00") + ":" + seconds.ToString("00");
		
	}
	
	void Update () {
	
	}
}
