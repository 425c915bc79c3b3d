// Stand-in for the Unibill plug-in's PurchasableItem (billing service): one catalogue entry. Its
// localized price comes from the platform's store, so it is empty while there is no connection.
using UnityEngine;

public class PurchasableItem
{
	private readonly string price;

	public string Id { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }

	public string localizedPriceString
	{
		get { return Application.internetReachability == NetworkReachability.NotReachable ? string.Empty : price; }
	}

	public PurchasableItem(string id, string name, string localizedPriceString, string description)
	{
		Id = id;
		this.name = name;
		price = localizedPriceString;
		this.description = description;
	}
}
