/*
 * Starts the billing store with the full-version product and passes purchase requests to it. When
 * the callback reports that product as paid, it calls System_Main.UnlockFullVer. BuyProductID only
 * logs until InitializePurchasing has run.
 */
using UnityEngine;

/// <summary>
/// In-app purchases through the billing store; a paid full-version unlock unlocks the game.
/// </summary>
public class iaps : MonoBehaviour
{
	public static iaps singleton;

	public static string kProductIDUnlockFullVersion = "com.pp.og.unlock_full_version";

	void Awake()
	{
		singleton = this;
	}

	public void InitializePurchasing()
	{
		if(BillingStore.IsInitialized)
		{
			return;
		}

		BillingStore.Initialize(kProductIDUnlockFullVersion);
	}

	public void BuyProductID(string productId)
	{
		if(!BillingStore.IsInitialized)
		{
			Debug.Log("BuyProductID: FAIL. Not initialized.");
			return;
		}

		BillingStore.Purchase(productId, OnPurchaseResult);
	}

	void OnPurchaseResult(string productId, bool paid)
	{
		if(!paid)
		{
			Debug.Log("Purchase failed: " + productId);
			return;
		}

		// A paid purchase of any other product is accepted but changes nothing.
		if(productId == kProductIDUnlockFullVersion)
		{
			System_Main.UnlockFullVer();
		}
	}
}
