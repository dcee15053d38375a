using UnityEngine;

public class PlayerArrowSize : MonoBehaviour
{
	private float defa = 1f;

	private void Start()
	{
		defa = base.transform.localScale.x;
	}

	private void Update()
	{
		// Keeps the arrow's prefab scale and multiplies it by the map's current arrow size only
		// while the map is enabled.
		if (MapHandler.instance.enabled)
		{
			base.transform.localScale = Vector3.one * defa * MapHandler.instance.ArrowSize();
		}
	}
}
