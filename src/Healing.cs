/*
 * Lets the local player bandage themselves: holding the left mouse button starts IHeal when health
 * is under 99.9 percent and a bandage is left. IHeal broadcasts the heal animation to all clients
 * and waits one second. It then spends one bandage, heals 25 and blocks a new heal for another 0.2
 * seconds.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class Healing : MonoBehaviour
{
	private void Start()
	{
		this.player = base.GetComponent<Player>();
	}

	private void Update()
	{
		if (!this.player.IsLocalPlayer())
		{
			return;
		}
		// healing is set by IHeal, so holding the button does not start overlapping coroutines.
		if (this.healing)
		{
			return;
		}
		if (this.player.data.currentHealthPercentage >= 99.9f)
		{
			return;
		}
		if (this.player.data.currentBandage <= 0)
		{
			return;
		}
		if (InputHandler.LeftMouseButton.GetKey())
		{
			base.StartCoroutine(this.IHeal());
		}
	}

	private void OnDisable()
	{
		// Stopping mid-heal spends no bandage, and healing is cleared so the next enable can heal
		// again.
		base.StopAllCoroutines();
		this.healing = false;
	}

	private IEnumerator IHeal()
	{
		this.player.refs.view.RPC("RPCA_StartHeal", RpcTarget.All);
		this.healing = true;
		HoldingMotion.instance.Heal();
		yield return new WaitForSeconds(1f);
		this.player.data.currentBandage--;
		this.player.Heal(25f);
		yield return new WaitForSeconds(0.2f);
		this.healing = false;
	}

	[PunRPC]
	private void RPCA_StartHeal()
	{
		this.player.refs.animationHandler.DidAction(PlayerAnimationHandler.ActionType.Primary);
	}

	private Player player;

	private bool healing;
}
