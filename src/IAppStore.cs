/*
 * In-app purchase contract: load and query products, buy by item ID, report outcome.
 */
using UnityEngine;

public interface IAppStore
{
	void DownloadProducts();
	void QueryProducts();
	void PurchaseItem(string itemID);
	void PurchaseFailed();
	void PurchaseSuccessful(string code);
}
