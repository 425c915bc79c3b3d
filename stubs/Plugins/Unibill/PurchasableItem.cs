// Stand-in for the Unibill plug-in's PurchasableItem (billing service): one catalogue entry.
public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedPriceString { get; private set; }
	public string description { get; private set; }

	public PurchasableItem(string id, string name, string localizedPriceString, string description)
	{
		Id = id;
		this.name = name;
		this.localizedPriceString = localizedPriceString;
		this.description = description;
	}
}
