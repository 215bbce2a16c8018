using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stack of pages. PushPage makes a page from its view (Resources/UILocal/Pages/&lt;name&gt;) and
/// shows it on the page beneath; popping hides and destroys the top pages and shows again the page
/// that is then on top; a page that IsEnding is told to End first. Below every page lies the root
/// page, whose panel is the root panel.
/// </summary>
public class UIPageManager : MonoBehaviour
{
	public abstract class UIPage : MonoBehaviour
	{
		public abstract string Name { get; }
		public abstract UIPanel PagePanel { get; }
		/// <summary>Shows the page on the page beneath it.</summary>
		public abstract void Show(UIPage topPage);
		public abstract void Hide();
		public abstract void Initialize(UIPageManager manager);
		/// <summary>True while the page has work to finish (End) before it is left.</summary>
		public virtual bool IsEnding { get { return false; } }
		public virtual void End() { }
	}

	class RootPage : UIPage
	{
		public UIPanel panel;

		public override string Name { get { return "Root"; } }
		public override UIPanel PagePanel { get { return panel; } }
		public override void Show(UIPage topPage) { }
		public override void Hide() { }
		public override void Initialize(UIPageManager manager) { }
	}

	readonly List<UIPage> pages = new List<UIPage>();
	RootPage root;
	Transform pageParent;

	/// <summary>Page objects go under pageParent, or under the manager when it is null.</summary>
	public void Initialize(GameObject pageParent, UIPanel rootPanel) {
		this.pageParent = pageParent != null ? pageParent.transform : transform;
		root = gameObject.AddComponent<RootPage>();
		root.panel = rootPanel;
	}

	/// <summary>The page, or null when this program holds no view of that name.</summary>
	public UIPage PushPage(string name) {
		GameObject view = Resources.Load("UILocal/Pages/" + name) as GameObject;
		if (view == null) {
			Debug.LogWarning("UIPageManager: no page \"" + name + "\" in this program; nothing is pushed");
			return null;
		}
		GameObject go = (GameObject)Instantiate(view);
		go.transform.parent = pageParent;
		UIPage page = go.GetComponent<UIPage>();
		UIPage beneath = GetTopPage();
		pages.Add(page);
		page.Initialize(this);
		page.Show(beneath);
		return page;
	}

	/// <summary>The top page, or the root page when the stack is empty.</summary>
	public UIPage GetTopPage() {
		return pages.Count > 0 ? pages[pages.Count - 1] : root;
	}

	/// <summary>The top page, or null when the stack is empty.</summary>
	public UIPage Peek() {
		return pages.Count > 0 ? pages[pages.Count - 1] : null;
	}

	UIPage Beneath(int index) {
		return index > 0 ? pages[index - 1] : root;
	}

	void RemoveTop() {
		UIPage page = pages[pages.Count - 1];
		pages.RemoveAt(pages.Count - 1);
		if (page.IsEnding) page.End();
		page.Hide();
		Destroy(page.gameObject);
	}

	void ShowTop() {
		if (pages.Count > 0) pages[pages.Count - 1].Show(Beneath(pages.Count - 1));
	}

	public void PopPage() {
		if (pages.Count == 0) return;
		RemoveTop();
		ShowTop();
	}

	/// <summary>Pops until the page at index is on top.</summary>
	public void PopPagesTo(int index) {
		if (pages.Count <= index + 1) return;
		while (pages.Count > index + 1) RemoveTop();
		ShowTop();
	}

	/// <summary>As PopPagesTo(index); then, a frame later, once the popped pages are gone, calls onDone.</summary>
	public IEnumerator PopPagesTo(int index, Action onDone) {
		PopPagesTo(index);
		yield return null;
		if (onDone != null) onDone();
	}
}
