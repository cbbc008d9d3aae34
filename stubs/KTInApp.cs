// A small stand-in for the KTInApp store plug-in, written for this game. It answers unpaid: every
// purchase ends in KTPurchaseFailed with an error text, unless a test's own call has set
// paysForTests. No start option, scene or setting sets it.
using System;
using System.Collections.Generic;

public class KTInApp
{
	private static KTInApp sharedController;
	private readonly List<string> products = new List<string>();

	/// <summary>Only a test's own call sets this.</summary>
	public bool paysForTests;

	public event Action<string> KTPurchaseSuccessful;
	public event Action<string> KTPurchaseFailed;
	public event Action<string> KTRestorePurchaseSuccessful;
	public event Action<string> KTRestorePurchaseFailed;

	public static KTInApp SharedController()
	{
		if (sharedController == null)
			sharedController = new KTInApp();
		return sharedController;
	}

	public void InitializeInApps(string[] productIds, string[] productNames, bool isConsumable, bool restore)
	{
		products.AddRange(productIds);
	}

	public void Purchase(string productId)
	{
		if (paysForTests && products.Contains(productId))
		{
			if (KTPurchaseSuccessful != null)
				KTPurchaseSuccessful(productId);
		}
		else if (KTPurchaseFailed != null)
		{
			KTPurchaseFailed(products.Contains(productId) ? "payment not made: this store takes no payment" : "unknown product " + productId);
		}
	}
}
