// Part of the stand-in for the Unibill plug-in (billing service): the platform's purchase dialog,
// a hidden object that gives the store's answer on the frame after the purchase was asked for.
using UnityEngine;

public class UnibillPurchaseDialog : MonoBehaviour
{
	PurchasableItem item;

	internal static void Open(PurchasableItem item)
	{
		GameObject dialog = new GameObject("UnibillPurchaseDialog");
		DontDestroyOnLoad(dialog);
		dialog.AddComponent<UnibillPurchaseDialog>().item = item;
	}

	void Update()
	{
		Destroy(gameObject);
		Unibiller.answer(item);
	}
}
