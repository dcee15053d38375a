/*
 * Animates the local player's crosshair. Child 1 is shown for 0.2 s after dealing damage. Child 0
 * slides toward spread × m. The whole crosshair spins while reloading and eases back to its start
 * rotation afterward.
 */
using UnityEngine;

public class UI_Crosshair : MonoBehaviour {
	private Quaternion startRot;
	public float m = 1;

	void Start ()
	{
		startRot = transform.localRotation;
	}
	
	void Update () {
		if (!Player.localplayer)
		{
			return;
		}		
		Player player = Player.localplayer;

		if (player.data.sinceDealDamage < 0.2f)
		{
			transform.GetChild(1).gameObject.SetActive(true);
		}
		else
		{
			transform.GetChild(1).gameObject.SetActive(false);
		}
		// Moves child 0's y toward currentSpread × m by 10 × deltaTime of the gap each frame, and
		// keeps x and z at 0.
		transform.GetChild(0).localPosition = new Vector3(0, Mathf.Lerp(transform.GetChild(0).localPosition.y, Player.localplayer.data.currentSpread * m, Time.deltaTime * 10f), 0);

		if (player.data.isReloading)
		{
			// 360° per second, one full turn each second.
			transform.Rotate(Vector3.forward * 360f * Time.deltaTime);
		}
		else
		{
			transform.localRotation = Quaternion.Lerp(transform.localRotation, startRot, Time.deltaTime * 10f);
		}
	}
}
