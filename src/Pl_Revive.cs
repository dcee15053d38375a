/*
 * Makes a downed player revivable. The component disables itself at start, and while enabled, an
 * interaction starts a 5 s "Reviving" channel on the interactor aimed at this transform. When the
 * channel completes, Revive broadcasts RPCA_Revive and every client un-ghosts this player.
 */
using Photon.Pun;
using UnityEngine;

public class Pl_Revive : MonoBehaviour, IInteractible
{
	private Player player;

	public void Interact(Player interactor)
	{
		if (base.enabled)
		{
			interactor.GetComponent<Pl_Chanelling>().DoChanneling(Revive, base.transform, "Reviving", 5f);
		}
	}

	public void Revive()
	{
		player.refs.view.RPC("RPCA_Revive", RpcTarget.All);
	}

	[PunRPC]
	public void RPCA_Revive()
	{
		GetComponent<GhostHandler>().UnGhost();
	}

	private void Start()
	{
		player = GetComponent<Player>();
		base.enabled = false;
	}
}
