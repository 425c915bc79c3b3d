// Stand-in for the Unibill plug-in's PurchaseEvent (billing service): the item of a paid purchase.
public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }

	public PurchaseEvent(PurchasableItem purchasedItem)
	{
		PurchasedItem = purchasedItem;
	}
}
