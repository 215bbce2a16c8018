using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Assets by their bare name. This program has no asset bundles to download: a task loads each path
/// from Resources at once, and art that Resources does not hold (textures) is a blank placeholder.
/// So no download is ever pending and CancelAll has nothing to cancel.
/// </summary>
public class ABAssetModel
{
	public class Listener
	{
		public System.Action<int, string> onLoadError;
		public System.Action<int> onLoadComplete;
	}

	readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

	public static void CancelAll() {
	}

	/// <summary>Forgets the loaded assets.</summary>
	public void UnloadAllAsset(bool unloadAllLoadedObjects) {
		assets.Clear();
	}

	/// <summary>Loads the paths; the listener hears of each, by its index in the list.</summary>
	public void InceptTask(List<string> paths, Listener listener) {
		for (int i = 0; i < paths.Count; ++i) {
			string name = paths[i].Substring(paths[i].LastIndexOf('/') + 1);
			Object asset = Resources.Load(paths[i]);
			if (asset == null && paths[i].StartsWith("Texture/")) {
				asset = new Texture();
				asset.name = name;
			}
			if (asset == null) {
				if (listener != null && listener.onLoadError != null) listener.onLoadError(i, "no asset at " + paths[i]);
				continue;
			}
			assets[name] = asset;
			if (listener != null && listener.onLoadComplete != null) listener.onLoadComplete(i);
		}
	}

	/// <summary>A loaded asset by its bare name, or null.</summary>
	public Object GetAsset(string name) {
		Object asset;
		return assets.TryGetValue(name, out asset) ? asset : null;
	}

	/// <summary>Loads the path and hands the asset (null when there is none) to onLoaded.</summary>
	public void GetAsset(string path, System.Action<Object> onLoaded) {
		InceptTask(new List<string> { path }, null);
		onLoaded(GetAsset(path.Substring(path.LastIndexOf('/') + 1)));
	}
}
