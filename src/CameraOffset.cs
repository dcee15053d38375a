/*
 * Publishes this transform so that offset compositing can write to it.
 */
using UnityEngine;

public class CameraOffset : MonoBehaviour
{
	public static Transform instance;

	private void Awake()
	{
		instance = base.transform;
	}
}
