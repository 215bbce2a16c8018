using UnityEngine;
using Game;

/// <summary>
/// A button that shows a card, or a picture where it stands for something else (coins, points).
/// </summary>
public class CardButton : MonoBehaviour
{
	/// <summary>What a card button shows: the card, or displayPic when there is no card.</summary>
	public class Property
	{
		public Card card;
		public string displayPic = string.Empty;
	}

	/// <summary>The assets the card buttons load.</summary>
	public static readonly ABAssetModel AssetModel = new ABAssetModel();
}
