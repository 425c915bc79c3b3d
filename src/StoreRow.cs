/*
 * View for one shop row. Awake finds the title label, the money buy button and the meat buy
 * button, with their price labels, by child path. The property setters then push values straight
 * into those labels. payment starts a purchase of payID through Unibiller.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class StoreRow : MonoBehaviour {
	
	private string _itemTitle;
	private string _itemPrice;
	private string _itemPriceMeat;
	
	private GUIManager buyButton;
	private GUIManager buyButtonMeat;
	private Text title;
	private Text price;
	private Text priceMeat;
	
	public string payID;
	
	public virtual event Action loadingAction;

	public string itemTitle{
		get{ return _itemTitle; }
		set {
			_itemTitle = value;
			title.text = _itemTitle;
		}
	}
	public string itemPrice{
		get{ return _itemPrice; }
		set {
			_itemPrice = value;
			// An empty or null price shows the text CONNECT instead.
			if(_itemPrice == string.Empty || itemPrice == null){
				_itemPrice = "CONNECT";
			}
			price.text = _itemPrice;
		}
	}
	
	public string itemPriceMeat{
		get{ return _itemPriceMeat; }
		set {
			_itemPriceMeat = value;
			priceMeat.text = _itemPriceMeat;
			// The meat button shows only for a positive meat price, so "0" hides it. The value
			// must be an integer string, or int.Parse throws.
			buyButtonMeat.gameObject.SetActive(int.Parse(_itemPriceMeat)>0);
		}
	}
	
	
	/// <summary>
	/// The setters use the references found here, so they work only after Awake. StoreScrollView
	/// sets them right after Instantiate, which runs Awake first for an active object.
	/// </summary>
	protected void Awake(){
		buyButton = transform.Find("Canvas/buy_dolars").gameObject.GetComponent<GUIManager>();
		price = buyButton.gameObject.transform.FindChild("price").gameObject.GetComponent<Text>();
		
		buyButtonMeat = transform.Find("Canvas/buy_meats").gameObject.GetComponent<GUIManager>();
		priceMeat = buyButtonMeat.gameObject.transform.FindChild("price").gameObject.GetComponent<Text>();
		
		GameObject canvas = transform.FindChild("Canvas").gameObject;
		
		title = canvas.transform.FindChild("Title").gameObject.GetComponent<Text>();
		
		title.text = this.itemTitle;
		price.text = this.itemPrice;
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void payment(){
		Unibiller.initiatePurchase(payID);
	}
	
	public virtual void paymentMeat(){
	}
}
