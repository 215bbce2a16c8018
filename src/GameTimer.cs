using UnityEngine;

/// <summary>Counts game time: Elapsed once the given seconds have passed since it was made.</summary>
public class GameTimer
{
	readonly float end;

	public GameTimer(float seconds) {
		end = Time.time + seconds;
	}

	public bool Elapsed {
		get { return Time.time >= end; }
	}
}
