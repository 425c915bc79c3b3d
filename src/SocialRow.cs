using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// A row of the social list: a task text, a reward text and a button; the button's GUIManager
/// calls buttonClick, which raises buttonAction.
/// </summary>
public class SocialRow : MonoBehaviour {

	private Text description;
	private Text button;
	private Text reward;

	public event Action buttonAction;

	public string itemDescription {
		get { return description.text; }
		set { description.text = value; }
	}

	public string itemButton {
		get { return button.text; }
		set { button.text = value; }
	}

	public string itemReward {
		get { return reward.text; }
		set { reward.text = value; }
	}

	void Awake() {
		Transform canvas = transform.FindChild("Canvas");

		description = canvas.FindChild("Description").GetComponent<Text>();
		button = canvas.FindChild("button/text").GetComponent<Text>();
		reward = canvas.FindChild("Reward").GetComponent<Text>();
	}

	public void buttonClick() {
		buttonAction();
	}
}
