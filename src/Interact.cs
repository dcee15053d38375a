/*
 * Each frame, finds what the local player looks at and lets the interact key use it. It casts a
 * 0.5-radius sphere 5 units from the active camera and walks the hits nearest first. It takes the
 * first enabled IInteractible that is not on the local player's own object or on a player of
 * another team. lookedAtInteractible is cleared first, so it stays null whenever the player is
 * absent, channeling, a ghost, unable to act or seated. While seated, the key instead asks every
 * client to unseat the player.
 */
using Photon.Pun;
using UnityEngine;

public class Interact : MonoBehaviour
{
	private void Start()
	{
		Interact.instance = this;
	}

	private void LateUpdate()
	{
		this.lookedAtInteractible = null;
		if (!Player.localplayer)
		{
			return;
		}
		if (Player.localplayer.data.isChanneling)
		{
			return;
		}
		if (Player.localplayer.data.isGhost)
		{
			return;
		}
		if (!Player.localplayer.CanDoActions())
		{
			return;
		}
		if (Player.localplayer.data.currentSeat != null)
		{
			if (InputHandler.Interact.GetKeyDown())
			{
				// The horse view ID and seat ID let each client find the seat to leave.
				Player.localplayer.refs.view.RPC("RPCA_ExitSeat", RpcTarget.All, Player.localplayer.data.currentSeat.horse.view.ViewID, Player.localplayer.data.currentSeat.seatID);
			}
			return;
		}
		Transform cameraTransform = ActiveCamera.instance.transform;
		Ray ray = new Ray(cameraTransform.position, cameraTransform.forward);
		// Sphere of radius 0.5 cast 5 units; SphereCastAll results are not sorted by distance, so
		// they are sorted here and the nearest valid hit is used.
		RaycastHit[] hits = Physics.SphereCastAll(ray, 0.5f, 5f);
		System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		Debug.DrawRay(ray.origin, ray.direction.normalized * 4.5f, Color.red);
		for (int i = 0; i < hits.Length; i++)
		{
			IInteractible interactible = hits[i].transform.GetComponentInParent<IInteractible>();
			Player hitPlayer = hits[i].transform.root.GetComponent<Player>();
			// Players on another team are passed over, so their interactibles cannot be used.
			if (!(hitPlayer != null) || hitPlayer.TeamID == Player.localplayer.TeamID)
			{
				if (interactible != null && ((MonoBehaviour)interactible).enabled && !(hits[i].transform.root == Player.localplayer.transform))
				{
					if (InputHandler.Interact.GetKeyDown())
					{
						interactible.Interact(Player.localplayer);
					}
					this.lookedAtInteractible = interactible;
					return;
				}
			}
		}
	}

	public static Interact instance;

	public IInteractible lookedAtInteractible;
}
