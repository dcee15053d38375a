using System.Collections;
using Landfall.Settings;
using UnityEngine;

/// <summary>
/// Plays each sound effect on its own AudioSource object, routed to the sound-effect mixer group.
/// </summary>
public class SFX_Player : MonoBehaviour
{
	public class SoundEffectHandle
	{
		public AudioSource source;
	}

	public static SFX_Player instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Settings passed here win over the sound's own. A followed sound rides along as a child of
	/// follow and ends with it. It loops when asked here or by its settings; a sound that does not
	/// loop removes itself when its clip ends.
	/// </summary>
	public SoundEffectHandle PlaySFX(SFX_Instance sfx, Vector3 pos, Transform follow = null, SFX_Settings settings = null, float volume = 1f, bool loop = false)
	{
		settings = settings ?? sfx.settings ?? new SFX_Settings();
		GameObject soundObject = new GameObject(sfx.name);
		soundObject.transform.position = pos;
		soundObject.transform.SetParent(follow, true);
		AudioSource source = soundObject.AddComponent<AudioSource>();
		source.clip = sfx.GetClip();
		source.volume = settings.volume * volume;
		source.pitch = settings.pitch + Random.Range(-settings.pitchVariation, settings.pitchVariation);
		source.spatialBlend = 1f;
		source.maxDistance = settings.range;
		source.loop = loop || settings.loop;
		source.outputAudioMixerGroup = SettingsHandler.Instance.soundEffectMixer;
		source.Play();
		if (!source.loop)
		{
			StartCoroutine(Stop(source, source.clip.length / source.pitch, 0f));
		}
		return new SoundEffectHandle { source = source };
	}

	public static void StopPlaying(SoundEffectHandle handle, float fade)
	{
		instance.StartCoroutine(instance.Stop(handle.source, 0f, fade));
	}

	/// <summary>
	/// After delay, fades the volume to zero over fade seconds and removes the sound.
	/// </summary>
	private IEnumerator Stop(AudioSource source, float delay, float fade)
	{
		yield return new WaitForSeconds(delay);
		float startVolume = source ? source.volume : 0f;
		for (float t = 0f; t < fade && source; t += Time.deltaTime)
		{
			source.volume = startVolume * (1f - t / fade);
			yield return null;
		}
		if (source)
		{
			Destroy(source.gameObject);
		}
	}
}
