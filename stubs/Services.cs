// stand-ins for the ad service (an interstitial always ready, printed when shown) and the store billing
// plug-in, which answers unpaid: only a test's own call sets it paid
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdManager
{
	public static bool duringGamePlay;
	
	public static bool IsInterstitialAvailable()
	{
		return true;
	}
	
	public static void ShowInterstial(bool rewarded)
	{
		Console.WriteLine("[ad] interstitial");
	}
}

public class KTInApp : MonoBehaviour
{
	public delegate void KTInAppDelegate(string value);
	public event KTInAppDelegate KTPurchaseSuccessful, KTPurchaseFailed, KTRestorePurchaseSuccessful, KTRestorePurchaseFailed;
	
	static KTInApp instance;
	public bool paid;
	string[] products;
	List<string> bought = new List<string>();
	
	void Awake()
	{
		instance = this;
	}
	
	public static KTInApp SharedController()
	{
		return instance;
	}
	
	public void InitializeInApps(string[] productIds, string[] productNames, bool sandbox, bool consumable)
	{
		products = productIds;
	}
	
	//the store's side: a player buys a product or restores purchases
	public void Buy(string productId)
	{
		if (!paid || Array.IndexOf(products, productId) < 0)
		{
			KTPurchaseFailed?.Invoke("payment declined for " + productId);
			return;
		}
		bought.Add(productId);
		KTPurchaseSuccessful?.Invoke(productId);
	}
	
	public void Restore()
	{
		if (!paid || bought.Count == 0)
		{
			KTRestorePurchaseFailed?.Invoke("no purchases to restore");
		}
		foreach (string productId in bought)
		{
			KTRestorePurchaseSuccessful?.Invoke(productId);
		}
	}
}
