// The host's part of each scene this fragment holds (the Unity scenes are not here): the root
// objects and the serialized fields the scene would have set.
using UnityEngine;

public static class Scenes
{
	public static void Register() {
		Host.RegisterScene("UpdatePage", BuildUpdatePage);
		Host.RegisterScene("MainPage", BuildMainPage);
	}

	/// <summary>A UI root with its panel, and the UpdatePage behaviour pointing at that panel.</summary>
	static void BuildUpdatePage() {
		UIPanel rootPanel = new GameObject("UI Root").AddComponent<UIPanel>();
		GameObject go = new GameObject("UpdatePage");
		go.SetActive(false);
		go.AddComponent<UpdatePage>().rootPanel = rootPanel;
		go.SetActive(true);
	}

	/// <summary>A UI root with its panel and the background under it, and the Main behaviour with its defaults.</summary>
	static void BuildMainPage() {
		UIPanel rootPanel = new GameObject("UI Root").AddComponent<UIPanel>();
		GameObject background = new GameObject("Background");
		background.AddComponent<UISprite>().spriteName = "main_bg";
		background.transform.parent = rootPanel.transform;
		GameObject go = new GameObject("Main");
		go.SetActive(false);
		Main main = go.AddComponent<Main>();
		main.rootPanel = rootPanel;
		main.arena = new Arena();
		go.SetActive(true);
	}
}
