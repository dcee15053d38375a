/*
 * When enabled, makes this transform the gun VFX position of the Player on the root object, if
 * there is one.
 */
using UnityEngine;

public class Gun_SetVFXPos : MonoBehaviour
{
	private void OnEnable()
	{
		Player player = transform.root.GetComponent<Player>();
		if (player)
		{
			player.refs.gun.vfxPos = transform;
		}
	}
}
