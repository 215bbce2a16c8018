using Game;
using UnityEngine;

/// <summary>
/// Music and sound effects by name, each played only while its setting ("music", "sound") is on.
/// This program has no audio device: a sound or a music is only logged, and with no clips loaded,
/// unloading has nothing to do.
/// </summary>
public static class GameAudioManager
{
	static string music;

	public static void PlayMusic(string path) {
		music = path;
		if (On("music")) Debug.Log("Music: " + path);
	}

	/// <summary>The music setting was turned on: the music asked for plays again.</summary>
	public static void ReplayMusic() {
		if (music != null) PlayMusic(music);
	}

	public static void PlaySound(string name) {
		if (On("sound")) Debug.Log("Sound: " + name);
	}

	public static void StopMusic() {
		music = null;
	}

	public static void UnloadSoundAssets() {
	}

	public static void UnloadMusicAssets() {
	}

	/// <summary>A setting is on unless the player's settings, once loaded, turn it off.</summary>
	static bool On(string setting) {
		bool on;
		return GameApp.Instance.SelfData == null || !GameApp.Instance.SelfData.Settings.TryGetValue(setting, out on) || on;
	}
}
