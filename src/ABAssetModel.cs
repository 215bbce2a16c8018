/// <summary>
/// The asset bundles being downloaded and the assets loaded from them. This program loads its assets
/// from Resources, so no download is ever started: CancelAll has nothing to cancel and a model holds
/// nothing to unload.
/// </summary>
public class ABAssetModel
{
	public static void CancelAll() {
	}

	public void UnloadAllAsset(bool unloadAllLoadedObjects) {
	}
}
