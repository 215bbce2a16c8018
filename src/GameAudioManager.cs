using UnityEngine;

/// <summary>
/// Music and sound effects by name. This program has no audio device: a sound or a music is only
/// logged, and with no music playing and no clips loaded, stopping and unloading have nothing to do.
/// </summary>
public static class GameAudioManager
{
	public static void PlayMusic(string path) {
		Debug.Log("Music: " + path);
	}

	public static void PlaySound(string name) {
		Debug.Log("Sound: " + name);
	}

	public static void StopMusic() {
	}

	public static void UnloadSoundAssets() {
	}

	public static void UnloadMusicAssets() {
	}
}
