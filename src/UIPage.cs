/*
 * UIPageControl times a page's enter and leave transitions with coroutines. Each transition waits
 * durationSec, or zero for the one-argument LeaveFunction, and then calls the handler with this
 * component. Leaving also destroys the GameObject unless CancelDestroy ran first, and disabling
 * the component always destroys it immediately.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPageControl : MonoBehaviour, UIPageAnimation {
	public float durationSec = 0.0f;
	private bool destroyAct = true;

	void OnDisable() {
		SelfDestroy(0.0f);
	}

	public virtual void LeaveFunction(UIPageEventHandler fn) {
		StartCoroutine(WaitForLeave(fn, 0.0f));
	}

	public virtual void StartFunction(UIPageEventHandler fn, float durationTime) {
		durationSec = durationTime;
		StartUIPageAnimation(fn);
	}

	public virtual void LeaveFunction(UIPageEventHandler fn, float durationTime) {
		durationSec = durationTime;
		LeaveUIPageAnimation(fn);
	}

	public void StartUIPageAnimation(UIPageEventHandler onFinished) {
		StartCoroutine(WaitForStart(onFinished, durationSec));
	}

	public void LeaveUIPageAnimation(UIPageEventHandler onFinished) {
		StartCoroutine(WaitForLeave(onFinished, durationSec));
	}

	public void CancelDestroy() {
		destroyAct = false;
	}

	IEnumerator WaitForLeave(UIPageEventHandler fn, float waitSec) {
		yield return new WaitForSeconds(waitSec);
		
		if (fn != null)
			fn(this);
		// The destroy is delayed by waitSec again after the wait. For example, with durationSec
		// 0.5 the handler runs at about 0.5 s and the object goes at about 1.0 s.
		if (destroyAct)
			SelfDestroy(waitSec);
	}

	IEnumerator WaitForStart(UIPageEventHandler fn, float waitSec) {
		yield return new WaitForSeconds(waitSec);
		
		if (fn != null)
			fn(this);
	}

	private void SelfDestroy(float delaySec) {
		// Unity's overloaded equality makes this true once the component is already destroyed.
		if (this == null) return;
		Destroy(gameObject, delaySec);
	}
}
