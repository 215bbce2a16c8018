/// <summary>
/// The events one scene leaves for the next. The main scene starts it; no scene of this program
/// leaves an event, so there is nothing to hand on.
/// </summary>
public class CrossSceneEventManager
{
	static CrossSceneEventManager instance;

	public static CrossSceneEventManager Instance {
		get {
			if (instance == null) instance = new CrossSceneEventManager();
			return instance;
		}
	}

	public void Initialize() {
	}
}
