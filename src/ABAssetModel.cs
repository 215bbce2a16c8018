/// <summary>
/// The asset bundles being downloaded. This program loads its assets from Resources, so no download
/// is ever started and CancelAll has nothing to cancel.
/// </summary>
public static class ABAssetModel
{
	public static void CancelAll() {
	}
}
