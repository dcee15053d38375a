/*
 * Scales this object to its starting x scale times the map's arrow size while the map is enabled.
 */
using UnityEngine;

public class PlayerArrowSize : MonoBehaviour
{
	private float baseScale = 1f;

	private void Start()
	{
		baseScale = base.transform.localScale.x;
	}

	private void Update()
	{
		if (MapHandler.instance.enabled)
		{
			base.transform.localScale = Vector3.one * baseScale * MapHandler.instance.ArrowSize();
		}
	}
}
