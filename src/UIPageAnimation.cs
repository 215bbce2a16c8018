using UnityEngine;

/// <summary>
/// onFinished receives the animation that has just completed.
/// </summary>
public delegate void UIPageEventHandler(UIPageAnimation uiPageAnim);

public interface UIPageAnimation
{
	void StartUIPageAnimation(UIPageEventHandler onFinished);
	void LeaveUIPageAnimation(UIPageEventHandler onFinished);
}
