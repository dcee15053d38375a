/*
 * Shortens or lengthens particle lifetime with the object's x scale: scaling 0.5, scale 2 and
 * lifetime 1 give 1.5.
 */
using UnityEngine;

public class ProjectileScale : MonoBehaviour
{
	[Range(0f, 1f)]
	public float scaling = 1f;

	private void Start()
	{
		ParticleSystem.MainModule main = GetComponent<ParticleSystem>().main;
		main.startLifetime = Mathf.Lerp(main.startLifetime.constant, main.startLifetime.constant * base.transform.localScale.x, scaling);
	}
}
