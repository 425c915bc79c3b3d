/*
 * Left-list counter row: it shows MultiplierText in its "Counter" text. The text is set on Start
 * and by update(), and buyItem adds to the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowLeftViewItems : MonoBehaviour {

	private CaveManager caveManager;
	
	private Text MultiplierObject;
	
	public int MultiplierText;
	public int rowIndex;

	// Use this for initialization
	void Awake () {
		caveManager = Camera.main.GetComponent<CaveManager>();

		GameObject canvasContainer = transform.FindChild("CanvasText").gameObject;
		
		MultiplierObject = canvasContainer.transform.FindChild("Counter").gameObject.GetComponent<Text>();

		GameObject temp = transform.FindChild("ItemsObject").gameObject;
	}

	void Start(){
		MultiplierObject.text = "" + this.MultiplierText;
	}

	public void update(){
		MultiplierObject.text = "" + this.MultiplierText;
	}

	/// <summary>
	/// Adds size and refreshes the text at once, e.g. 4 plus 6 shows 10.
	/// </summary>
	public void buyItem(int size){
        this.MultiplierText += size;
		MultiplierObject.text = "" + this.MultiplierText;
	}
}
