// Stand-in for the Unibill plug-in's Unibiller (billing service). Initialise reads the catalogue
// (catalogue.txt beside this file, embedded in the assembly) and reports SUCCESS. A purchase is
// answered by the store dialog on the next frame, and it is never paid: it comes back cancelled, or
// failed for an id not in the catalogue. Only test code may replace storePays.
using System;
using System.IO;
using System.Linq;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;

	// The store's decision on a purchase: whether it is paid.
	public static Func<PurchasableItem, bool> storePays = item => false;

	public static PurchasableItem[] AllConsumablePurchasableItems { get; private set; } = new PurchasableItem[0];

	// Each catalogue line reads "id | name | price | description"; lines starting with # are comments.
	public static void Initialise()
	{
		using (var reader = new StreamReader(typeof(Unibiller).Assembly.GetManifestResourceStream("Unibill.catalogue.txt")))
			AllConsumablePurchasableItems = reader.ReadToEnd().Split('\n')
				.Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
				.Select(line => line.Split('|').Select(field => field.Trim()).ToArray())
				.Select(f => new PurchasableItem(f[0], f[1], f[2], f[3]))
				.ToArray();
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(string purchasableId)
	{
		initiatePurchase(purchasableId, string.Empty);
	}

	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		UnibillPurchaseDialog.Open(AllConsumablePurchasableItems.FirstOrDefault(item => item.Id == purchasableId));
	}

	internal static void answer(PurchasableItem item)
	{
		if (item == null)
		{
			if (onPurchaseFailed != null)
				onPurchaseFailed(item);
		}
		else if (storePays(item))
		{
			if (onPurchaseCompleteEvent != null)
				onPurchaseCompleteEvent(new PurchaseEvent(item));
		}
		else if (onPurchaseCancelled != null)
			onPurchaseCancelled(item);
	}
}
