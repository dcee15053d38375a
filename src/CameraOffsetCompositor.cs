/*
 * Each frame, sums the local positions and Euler angles of every grandchild and writes the totals
 * to CameraOffset.instance, so each child acts as one offset layer.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class CameraOffsetCompositor : MonoBehaviour
{
	public static CameraOffsetCompositor instance;

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		Vector3 position = Vector3.zero;
		Vector3 eulerAngles = Vector3.zero;
		for (int i = 0; i < base.transform.childCount; i++)
		{
			for (int j = 0; j < base.transform.GetChild(i).childCount; j++)
			{
				Transform child = base.transform.GetChild(i).GetChild(j);
				position += child.localPosition;
				// Angles are added component-wise, so 350 plus 20 gives 370, which is the same as
				// 10 degrees.
				eulerAngles += child.localEulerAngles;
			}
		}
		CameraOffset.instance.localPosition = position;
		CameraOffset.instance.localEulerAngles = eulerAngles;
	}
}
