/*
 * On the local player only, hides this held bomb model while the Throwing component's counter is
 * past 0.2. It brings the model back, eased to its Start size, once the counter reaches 0.8 with
 * bombs left, or once the counter is 0.2 or lower.
 */
using UnityEngine;

public class HideWhenThrown : MonoBehaviour
{
	private Throwing throwing;

	private Player player;

	private float defaultScale;

	private void Start()
	{
		this.player = base.GetComponentInParent<Holdable>().holder.GetComponent<Player>();
		this.throwing = this.player.GetComponentInParent<Throwing>();
		if (!this.player.IsLocalPlayer())
		{
			base.enabled = false;
		}
		this.defaultScale = base.transform.localScale.x;
	}

	private void Update()
	{
		// For example, counter 0.5 hides it, counter 0.9 with two bombs regrows it, and counter
		// 0.9 with no bombs keeps it hidden.
		if (this.player.data.currentBombs > 0 && this.throwing.counter >= 0.8f)
		{
			base.transform.localScale = Vector3.Lerp(base.transform.localScale, Vector3.one * this.defaultScale, Time.deltaTime * 15f);
			return;
		}
		if (this.throwing.counter > 0.2f)
		{
			base.transform.localScale = Vector3.zero;
			return;
		}
		base.transform.localScale = Vector3.Lerp(base.transform.localScale, Vector3.one * this.defaultScale, Time.deltaTime * 15f);
	}
}
