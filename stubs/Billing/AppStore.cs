// Stand-in for the device's app store (the store kit behind GamePluginManager). It knows the products it is
// given (id, price, currency) and answers every purchase and restore as unpaid: no payment is ever taken.
// Only a test's own call (MarkPaidForTest) makes it answer a product as paid.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
	/// <summary>
	/// A product as the store lists it.
	/// </summary>
	public class AppStoreProduct
	{
		public string ProductId;
		public string Price;
		public string CurrencySymbol;
	}

	/// <summary>
	/// Requests are coroutines: the store's answer arrives on a later frame, through the callback.
	/// </summary>
	public static class AppStore
	{
		#region "Private Members"
		private static Dictionary<string, AppStoreProduct> mProducts = new Dictionary<string, AppStoreProduct>();
		private static HashSet<string> mPaidForTest = new HashSet<string>();
		private static bool mIsConnected = false;
		#endregion

		#region "Store State"
		/// <summary>
		/// The device allows in-app payments.
		/// </summary>
		public static bool CanMakePayments
		{
			get { return true; }
		}

		/// <summary>
		/// The store can restore earlier purchases.
		/// </summary>
		public static bool CanRestore
		{
			get { return true; }
		}

		/// <summary>
		/// Requests are answered only while the app is connected to the store.
		/// </summary>
		public static void Connect()
		{
			mIsConnected = true;
			Debug.Log("[AppStore] connected");
		}

		public static void Disconnect()
		{
			mIsConnected = false;
			Debug.Log("[AppStore] disconnected");
		}

		/// <summary>
		/// Lists a product on the store (done by the host or a test, as the store's own catalogue).
		/// </summary>
		public static void AddProduct(string pProductId, string pPrice, string pCurrencySymbol)
		{
			AppStoreProduct product = new AppStoreProduct();
			product.ProductId = pProductId;
			product.Price = pPrice;
			product.CurrencySymbol = pCurrencySymbol;
			mProducts[pProductId] = product;
		}

		/// <summary>
		/// For tests only: the store answers this listed product as paid from now on.
		/// </summary>
		public static void MarkPaidForTest(string pProductId)
		{
			mPaidForTest.Add(pProductId);
		}

		/// <summary>
		/// For tests: a fresh store, with no product listed, nothing paid and no connection.
		/// </summary>
		public static void Reset()
		{
			mProducts.Clear();
			mPaidForTest.Clear();
			mIsConnected = false;
		}
		#endregion

		#region "Requests"
		/// <summary>
		/// Answers the listed products among pProductIds; nothing when not connected.
		/// </summary>
		public static IEnumerator RequestProducts(string[] pProductIds, Action<AppStoreProduct[]> pOnAnswered)
		{
			yield return null;

			List<AppStoreProduct> products = new List<AppStoreProduct>();
			if (mIsConnected)
			{
				foreach (string productId in pProductIds)
				{
					AppStoreProduct product;
					if (mProducts.TryGetValue(productId, out product))
					{
						products.Add(product);
					}
				}
			}
			Debug.Log("[AppStore] product infos: " + products.Count + " of " + pProductIds.Length + " known");
			pOnAnswered(products.ToArray());
		}

		/// <summary>
		/// Answers whether the purchase was paid: never, unless a test marked the listed product paid.
		/// </summary>
		public static IEnumerator Purchase(string pProductId, Action<bool> pOnAnswered)
		{
			yield return null;

			bool paid = IsPaid(pProductId);
			Debug.Log("[AppStore] purchase " + pProductId + ": " + (paid ? "paid" : "not paid"));
			pOnAnswered(paid);
		}

		/// <summary>
		/// Answers the ids of the paid products: none, unless a test marked some paid.
		/// </summary>
		public static IEnumerator Restore(Action<string[]> pOnAnswered)
		{
			yield return null;

			List<string> restored = new List<string>();
			foreach (string productId in mPaidForTest)
			{
				if (IsPaid(productId))
				{
					restored.Add(productId);
				}
			}
			Debug.Log("[AppStore] restore: " + restored.Count + " paid products");
			pOnAnswered(restored.ToArray());
		}
		#endregion

		private static bool IsPaid(string pProductId)
		{
			return mIsConnected && mProducts.ContainsKey(pProductId) && mPaidForTest.Contains(pProductId);
		}
	}
}
