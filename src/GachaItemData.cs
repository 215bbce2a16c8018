using System.Collections.Generic;
using LitJson;

/// <summary>
/// A gacha of the gacha table (Resources/Data/Gacha): the balance its fees are paid from (feeType:
/// "GoldCoin", "FriendshipValue" or "HonorValue") and its fees, the single draw first, then the
/// batch offer where it has one. The table's cards and their weights are what the server draws from.
/// </summary>
public class GachaItemData
{
	public class FeeData
	{
		public int price;
		public int num;
	}

	public string feeType;
	public List<FeeData> fees = new List<FeeData>();

	public GachaItemData(JsonData d) {
		feeType = (string)d["feeType"];
		foreach (JsonData f in d["fees"]) fees.Add(new FeeData { price = (int)f["price"], num = (int)f["num"] });
	}
}
