/*
 * Plays its sound effect at this object's position, either on Start or on demand. It runs the
 * before and after hooks even when no sound is set.
 */
using System;
using UnityEngine;

public class SFX_PlayOneShot : MonoBehaviour
{
	public Action beforePlayAction;

	public Action afterPlayAction;

	public bool playOnStart;

	public SFX_Instance sfx;

	public void Start()
	{
		if (playOnStart)
		{
			Play();
		}
	}

	public void Play()
	{
		beforePlayAction?.Invoke();
		if (sfx)
		{
			SFX_Player.instance.PlaySFX(sfx, base.transform.position);
		}
		afterPlayAction?.Invoke();
	}
}
