using System;

/// <summary>
/// How a sound effect plays: volume, pitch with a random spread, the distance it carries, and
/// whether it loops (a looping sound plays until SFX_Player.StopPlaying).
/// </summary>
[Serializable]
public class SFX_Settings
{
	public float volume = 1f;

	public float pitch = 1f;

	public float pitchVariation = 0.1f;

	public float range = 50f;

	public bool loop;
}
