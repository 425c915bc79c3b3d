using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The header of a scene; title is shown in its Text.
/// </summary>
public class Header : MonoBehaviour {

	public string title {
		get { return GetComponentInChildren<Text>().text; }
		set { GetComponentInChildren<Text>().text = value; }
	}
}
