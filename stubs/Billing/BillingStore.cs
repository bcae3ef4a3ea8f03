// Stand-in for the billing store (in-app purchases): it knows the products it was initialized
// with and answers every purchase unpaid; only a test's own call may set paidAnswer.
using System;
using System.Collections.Generic;

public static class BillingStore
{
	public static bool paidAnswer = false;

	static List<string> products;

	public static bool IsInitialized
	{
		get { return products != null; }
	}

	public static void Initialize(params string[] productIds)
	{
		products = new List<string>(productIds);
	}

	/// <summary>
	/// Calls back with the product and whether it was paid; an unknown product is never paid.
	/// </summary>
	public static void Purchase(string productId, Action<string, bool> onResult)
	{
		onResult(productId, IsInitialized && products.Contains(productId) && paidAnswer);
	}
}
