/*
 * On the local player only, hides this held bandage model while no bandages remain, and otherwise
 * eases its scale back to the size it had at Start.
 */
using UnityEngine;

public class HideWhenHealed : MonoBehaviour
{
	private Healing healing;

	private Player player;

	private float defaultScale;

	private void Start()
	{
		this.player = base.GetComponentInParent<Holdable>().holder.GetComponent<Player>();
		this.healing = this.player.GetComponentInParent<Healing>();
		if (!this.player.IsLocalPlayer())
		{
			// Remote copies stay disabled, so their scale is never changed.
			base.enabled = false;
		}
		this.defaultScale = base.transform.localScale.x;
	}

	private void Update()
	{
		if (this.player.data.currentBandage <= 0)
		{
			base.transform.localScale = Vector3.zero;
			return;
		}
		// Eases by Time.deltaTime * 15 each frame; at 60 frames per second that closes a quarter
		// of the remaining gap per frame.
		base.transform.localScale = Vector3.Lerp(base.transform.localScale, Vector3.one * this.defaultScale, Time.deltaTime * 15f);
	}
}
