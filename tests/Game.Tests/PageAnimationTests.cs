/*
 * Checks, on the host's simulated clock, that a page's start and leave callbacks fire only once
 * their duration has passed, and that a left page destroys its object some time later unless
 * CancelDestroy is called.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PageAnimationTests
{
	static UIPageControl NewPage(out GameObject go) {
		// Host is shared static state, so each page starts from a reset host; test parallelization
		// is turned off for the same reason.
		Host.Reset();
		go = new GameObject("Page");
		return go.AddComponent<UIPageControl>();
	}

	[Fact]
	public void StartAndLeaveCallbacksFireAfterTheirDuration() {
		GameObject go;
		UIPageControl page = NewPage(out go);
		UIPageAnimation started = null, left = null;

		page.StartFunction(p => started = p, 0.5f);
		Host.Run(0.4f);
		Assert.Null(started);
		Host.Run(0.2f);
		Assert.Same(page, started);

		page.LeaveFunction(p => left = p, 0.5f);
		Host.Run(0.4f);
		Assert.Null(left);
		Host.Run(0.2f);
		Assert.Same(page, left);
	}

	[Fact]
	public void ALeftPageDestroysItselfUnlessCancelled() {
		GameObject go;
		UIPageControl page = NewPage(out go);
		page.LeaveFunction(null, 0.5f);
		Host.Run(0.6f);
		Assert.True(go != null);
		// The object is still there at 0.6 s but gone by 1.1 s, so destruction comes a while after
		// the 0.5 s leave callback, not together with it.
		Host.Run(0.5f);
		Assert.True(go == null);

		page = NewPage(out go);
		page.LeaveFunction(null, 0.5f);
		page.CancelDestroy();
		Host.Run(2f);
		Assert.True(go != null);
	}
}
