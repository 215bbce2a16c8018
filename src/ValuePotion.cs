/*
 * Singleton MonoBehaviour, created on demand on a new GameObject the first time Instance is read.
 * OpenInterstitial stores the given purchase handler and runs it at once, and
 * OnRequestPurchaseHandler runs the same stored handler after recording the request's ids. The
 * other handler methods only write log lines, and the tracking methods have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class ValuePotion : MonoBehaviour 
{
	//====================================================
	// INSTANCE
	//====================================================
	public static ValuePotion m_pInstance = null;
	/// <summary>
	/// String names of the VPInterstitial values, built once when the class is initialized.
	/// </summary>
	private static string[] m_sInterstitials = {
		VPInterstitial.Gold_Shop.ToString(), VPInterstitial.Consume_Gold.ToString(),
	};

	public static ValuePotion Instance 
	{
		get 
		{
			// Unity's == also treats a destroyed component as null, so a destroyed instance is
			// replaced on the next read.
			if (m_pInstance == null) 
			{
				ValuePotion.Init();
			}
			return m_pInstance;
		}
	}


	//====================================================
	//PUBLIC

	public static void Init()
	{
		// Each call creates another GameObject and replaces m_pInstance; Instance calls it only
		// while no live instance exists.
		GameObject manager = new GameObject("ValuePotionManager");
		m_pInstance = manager.AddComponent<ValuePotion>();
	}

	public enum VPInterstitial
	{
		Gold_Shop,
		Consume_Gold,
	}

	public delegate void FnPurchaseHandler();

	public void OpenInterstitial(VPInterstitial interstitial, FnPurchaseHandler handler)
	{
		// Stored so OnRequestPurchaseHandler can run it again later; a null handler clears the
		// stored one and skips the call.
		this.PurchaseHandler = handler;

		if (this.PurchaseHandler != null)
		{
			this.PurchaseHandler();
		}
	}

	public void TrackPurchaseEvent(string eventName, double revenueAmount, string currency)
	{
	}
	
	//====================================================
	public void TrackPurchaseEvent(string eventName, double revenueAmount, string currency, string orderId)
	{
	}

	//====================================================
	public void TrackEvent(string eventName, double eventValue)
	{
	}

	//====================================================
	//CALLBACK
	void Start()
	{
	}

	//====================================================
	public void OnCacheInterstitialHandler(string location)
	{
		// Signature matches ValuePotionManager.ValuePotionCommonHandler; only logs the placement.
		UnityEngine.Debug.Log("OnCacheInterstitial, " + location);
	}
	
	//====================================================
	public void OnFailToCacheInterstitialHandler(string location, string errorMessage)
	{
		UnityEngine.Debug.Log("OnFailToCacheInterstitial, " + location + ", " + errorMessage);
	}

	//====================================================
	public void OnOpenInterstitialHandler(string location)
	{
		UnityEngine.Debug.Log("OnOpenInterstitial, " + location);
	}

	//====================================================
	public void OnFailToOpenInterstitialHandler(string location, string errorMessage)
	{
		UnityEngine.Debug.Log("OnFailToOpenInterstitial, " + location + ", " + errorMessage);
	}

	//====================================================
	public void OnCloseInterstitialHandler(string location)
	{
		UnityEngine.Debug.Log("OnCloseInterstitial, " + location);
	}

	//====================================================
	public void OnRequestOpenUrlHandler(string location, string url)
	{
		UnityEngine.Debug.Log("OnRequestOpenUrl, " + location + ", " + url);
	}

	//====================================================
	string m_productId;
	string m_campaignId;
	string m_contentId;
	public FnPurchaseHandler PurchaseHandler;

	/// <summary>
	/// Signature matches ValuePotionManager.ValuePotionPurchaseHandler.
	/// </summary>
	public void OnRequestPurchaseHandler(string location, string name, string productId, int quantity, string campaignId, string contentId)
	{
		UnityEngine.Debug.Log("OnRequestPurchase, " + location + ", " + name + ", " + productId + ", " + quantity.ToString () + ", " + campaignId + ", " + contentId);

		// Each request overwrites the ids kept from the previous one.
		this.m_productId = productId;
		this.m_campaignId = campaignId;
		this.m_contentId = contentId;

		if (this.PurchaseHandler != null)
		{
			this.PurchaseHandler();
		}
	}

	//====================================================
	public void OnRequestRewardsHandler(string location, Dictionary<string, object>[] rewards)
	{
		UnityEngine.Debug.Log("OnRequestReward, " + location);
		// rewards must be non-null and every entry must hold "name" and "quantity" keys, since the
		// dictionary indexer has no fallback; dictionaries built by
		// ValuePotionManager.HandleNativeEvent carry both.
		for (int i = 0; i < rewards.Length; i++)
		{
			UnityEngine.Debug.Log(i.ToString() + ": " + rewards[i]["name"] + ", " + rewards[i]["quantity"].ToString());
		}
	}
}
