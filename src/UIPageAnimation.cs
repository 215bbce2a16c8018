/*
 * Page show and leave animation contract; each handler receives the UIPageAnimation that finished.
 */
using UnityEngine;

public delegate void UIPageEventHandler(UIPageAnimation uiPageAnim);

public interface UIPageAnimation
{
	void StartFunction(UIPageEventHandler fn, float durationTime);
	void LeaveFunction(UIPageEventHandler fn, float durationTime);
	void StartUIPageAnimation(UIPageEventHandler onFinished);
	void LeaveUIPageAnimation(UIPageEventHandler onFinished);
}
