using System.Collections.Generic;

/// <summary>
/// Values handed from one scene to the next.
/// </summary>
public class CrossSceneDataModel
{
	static CrossSceneDataModel instance;

	public static CrossSceneDataModel Instance {
		get {
			if (instance == null) instance = new CrossSceneDataModel();
			return instance;
		}
	}

	public readonly Dictionary<string, object> objectTable = new Dictionary<string, object>();
	public readonly Dictionary<string, int> intTable = new Dictionary<string, int>();
}
