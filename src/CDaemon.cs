using UnityEngine;

/// <summary>
/// One component of type T on its own object that lives across scenes, made on first use.
/// </summary>
public static class CDaemon<T> where T : Component
{
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}
