/*
 * Stores the callbacks a payment flow reports through: one slot each for a successful purchase, a
 * failed purchase, a query result, a single-item query result and a failed query, all tagged with
 * a Game.PaymentKind. The class never invokes them; each property only reads or replaces its
 * backing field, and an unset slot stays null.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

public class AndroidCallBack {
	/// <summary>
	/// Success hands over a string-to-string map of parameters, while failure hands over only the
	/// product ID.
	/// </summary>
	public delegate void AndPurchaseSucceed(Game.PaymentKind payment,Dictionary<string, string> mapParam);
	public delegate void AndPurchaseFail(Game.PaymentKind payment,string productID);
	public delegate void AndQueryHanlder(Game.PaymentKind payment, string data);
	public delegate void AndQueryHanlder_Single(Game.PaymentKind payment, string data);
	public delegate void AndQueryFail(Game.PaymentKind payment,string data);

	private AndPurchaseSucceed mPurchaseSucceed;
	private AndPurchaseFail mPurchaseFail;
	private AndQueryHanlder mQueryCallback;
	private AndQueryHanlder_Single mQueryCallback_Single;
	private AndQueryFail mQueryFail;

	public AndPurchaseSucceed OnAndPurchaseSucceed
	{
		get{return mPurchaseSucceed;}
		set{mPurchaseSucceed = value;}
	}

	public AndPurchaseFail OnAndPurchaseFail
	{
		get{return mPurchaseFail;}
		set{mPurchaseFail = value;}
	}

	public AndQueryHanlder AndQueryCallback
	{
		get{return mQueryCallback;}
		set{mQueryCallback = value;}
	}

	public AndQueryHanlder_Single AndQueryCallback_Single
	{
		get{return mQueryCallback_Single;}
		set{mQueryCallback_Single = value;}
	}

	public AndQueryFail AndQueryFailCallback
	{
		get{return mQueryFail;}
		set{mQueryFail = value;}
	}
}
