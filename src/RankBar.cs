using UnityEngine;

/// <summary>A card's rank as stars: of the max star sprites, the first rank are lit.</summary>
public class RankBar : MonoBehaviour
{
	public UISprite[] stars;
	public string litSprite = "star";
	public string unlitSprite = "star_off";

	public void ShowRankBar(int rank, int max) {
		for (int i = 0; i < stars.Length; ++i) {
			NGUITools.SetActive(stars[i].gameObject, i < max);
			stars[i].spriteName = i < rank ? litSprite : unlitSprite;
		}
	}
}
