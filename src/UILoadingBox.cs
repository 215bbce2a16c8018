using UnityEngine;

/// <summary>
/// The box shown while requests run. Its spinner appears only after the delay, so a quick request
/// shows nothing; LeaveFunction removes the box.
/// </summary>
public class UILoadingBox : UIPageControl
{
	public GameObject spinner;
	public GameObject background;

	/// <summary>Whether the box darkens what lies behind it.</summary>
	public bool BackgroundState {
		set { NGUITools.SetActive(background, value); }
	}

	public static UILoadingBox Show(GameObject parent, Vector3 localPosition, float delay) {
		UILoadingBox box = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/UILoadingBox") as GameObject).GetComponent<UILoadingBox>();
		box.transform.localPosition = localPosition;
		NGUITools.SetActive(box.spinner, false);
		box.StartFunction((anim) => NGUITools.SetActive(box.spinner, true), delay);
		return box;
	}
}
