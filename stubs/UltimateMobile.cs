// Stand-in for Ultimate Mobile: its singletons, billing, ads and the phone's share sheet.
// Billing answers unpaid; only a test's own call (answerPaid) makes it answer paid. Ads and sharing only log what they are asked.
using System;
using UnionAssets.FLE;
using UnityEngine;

public abstract class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject holder = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(holder);
				_instance = holder.AddComponent<T>();
			}
			return _instance;
		}
	}
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
}

public class UM_InAppProduct
{
	public string id;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction = delegate { };
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction = delegate { };
	internal static bool answerPaid;

	public void Init()
	{
		// The connection reports success at once, within this call, through both the dispatched
		// event and the static action; the real library answers later, after reaching the store.
		UM_BillingConnectionResult result = new UM_BillingConnectionResult { isSuccess = true };
		dispatch("on_billing_connect_finished", result);
		OnBillingConnectFinishedAction(result);
	}

	public void Purchase(string productId)
	{
		Debug.Log("Billing: purchase " + productId + (answerPaid ? " paid" : " unpaid"));
		UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = answerPaid, product = new UM_InAppProduct { id = productId } };
		dispatch("on_purchase_flow_finished", result);
		OnPurchaseFlowFinishedAction(result);
	}
}

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
	int banners;

	public bool IsInited { get; private set; }

	public void Init()
	{
		IsInited = true;
		Debug.Log("Ads: init");
	}

	public int CreateAdBanner(TextAnchor anchor)
	{
		Debug.Log("Ads: banner " + (banners + 1) + " at " + anchor);
		return ++banners;
	}

	public void DestroyBanner(int id)
	{
		Debug.Log("Ads: banner " + id + " destroyed");
	}

	public void StartInterstitialAd()
	{
		Debug.Log("Ads: interstitial");
	}
}

public static class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message, Texture2D texture)
	{
		Debug.Log("Share: " + caption + ": " + message + " (" + texture.width + "x" + texture.height + " screenshot)");
	}
}
