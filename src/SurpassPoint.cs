using UnityEngine;

/// <summary>
/// One limit-break marker: empty, or filled in the colour of the card's camp. The last marker of
/// a row shows its end piece.
/// </summary>
public class SurpassPoint : MonoBehaviour
{
	/// <summary>Empty, then one per camp in the camps' order (0 Wei, 1 Shu, 2 Wu, 3 Han).</summary>
	public enum Type
	{
		Empty,
		Wei,
		Shu,
		Wu,
		Han,
	}

	public UISprite point;
	public GameObject end;

	public static Type GetType(int camp) {
		return (Type)(camp + 1);
	}

	public void Setup(Type type, bool isLast) {
		point.spriteName = "surpass_" + type.ToString().ToLower();
		NGUITools.SetActive(end, isLast);
	}
}
