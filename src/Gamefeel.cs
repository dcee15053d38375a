using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camera feedback. Shakes and trembles push shakeSpring, a PositionSpring under the
/// CameraOffsetCompositor, which adds its offset to the camera. Effects fade out with distance
/// from this object (the camera rig) over their range; a range of 0 reaches everywhere.
/// </summary>
public class Gamefeel : MonoBehaviour
{
	/// <summary>
	/// Objects EnableObjects shows for a while by key, e.g. "DEAD" while the local player is a
	/// ghost. They are hidden otherwise.
	/// </summary>
	[Serializable]
	public class KeyedObjects
	{
		public string key;

		public GameObject[] objects;

		internal float hideTime;
	}

	public static Gamefeel instance;

	public Action<float> shootAction;

	public PositionSpring shakeSpring;

	public List<KeyedObjects> keyedObjects = new List<KeyedObjects>();

	private float trembleAmount;

	private float trembleEndTime;

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		if (Time.time < trembleEndTime)
		{
			shakeSpring.AddForce(UnityEngine.Random.insideUnitSphere * trembleAmount * 5f);
		}
		foreach (KeyedObjects keyed in keyedObjects)
		{
			foreach (GameObject obj in keyed.objects)
			{
				obj.SetActive(Time.time < keyed.hideTime);
			}
		}
	}

	public void Shoot(float power)
	{
		shootAction?.Invoke(power);
	}

	public void PlayEffects(List<GameFeelEffect> effects, Vector3 pos, Vector3 dir)
	{
		foreach (GameFeelEffect effect in effects)
		{
			StartCoroutine(PlayEffect(effect, pos, dir));
		}
	}

	private IEnumerator PlayEffect(GameFeelEffect effect, Vector3 pos, Vector3 dir)
	{
		if (effect.timing > 0f)
		{
			yield return new WaitForSeconds(effect.timing);
		}
		switch (effect.effectType)
		{
			case GameFeelEffect.EffectType.Shake_World:
				// Pushes the camera along the effect's direction.
				AddPositonShake(dir * effect.worldShakeAmount * Falloff(pos, effect.worldShakeRange));
				break;
			case GameFeelEffect.EffectType.Tremble:
				AddTremble(effect.trembleAmount, effect.trembleDuration, pos, effect.trembleRange);
				break;
			case GameFeelEffect.EffectType.ObjectEnabler:
				EnableObjects(effect.objectsKey, effect.objectsDuration, pos, effect.objectsRange);
				break;
			case GameFeelEffect.EffectType.UnityEvent:
				effect.unityEvent.Invoke();
				break;
		}
	}

	public void AddPositonShake(Vector3 shake)
	{
		shakeSpring.AddForce(shake);
	}

	/// <summary>
	/// Shakes the camera randomly every frame for duration. Overlapping trembles keep the stronger
	/// amount and the later end.
	/// </summary>
	public void AddTremble(float amount, float duration, Vector3 pos, float range)
	{
		if (Time.time > trembleEndTime)
		{
			trembleAmount = 0f;
		}
		trembleAmount = Mathf.Max(trembleAmount, amount * Falloff(pos, range));
		trembleEndTime = Mathf.Max(trembleEndTime, Time.time + duration);
	}

	public void EnableObjects(string key, float duration, Vector3 pos, float range)
	{
		if (Falloff(pos, range) <= 0f)
		{
			return;
		}
		foreach (KeyedObjects keyed in keyedObjects)
		{
			if (keyed.key == key)
			{
				keyed.hideTime = Mathf.Max(keyed.hideTime, Time.time + duration);
			}
		}
	}

	private float Falloff(Vector3 pos, float range)
	{
		return range <= 0f ? 1f : Mathf.Clamp01(1f - Vector3.Distance(transform.position, pos) / range);
	}
}
