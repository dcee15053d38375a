/*
 * A sound effect asset that picks one of its clips uniformly at random. It needs at least one
 * clip.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SoundEffectInstance", menuName = "Landfall/SoundEffectInstance")]
public class SFX_Instance : ScriptableObject
{
	public AudioClip[] clips;

	public SFX_Settings settings;

	public AudioClip GetClip()
	{
		return clips[Random.Range(0, clips.Length)];
	}
}
