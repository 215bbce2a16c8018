using UnityEngine;

/// <summary>The card menu's buttons: leaving the menu plays it out, then hands on to the next page.</summary>
public class CardMenu : UIPageControl
{
	public float leaveDuration = 0.25f;

	public void LeaveCardMenuPage(UIPageEventHandler onLeft) {
		LeaveFunction(onLeft, leaveDuration);
	}
}
