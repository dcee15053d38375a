/*
 * Seats a player on a horse and keeps them there. RPCA_EnterSeat finds the horse by view ID and
 * the seat by index, makes the body kinematic and disables its collider; seat 0 drives. Each
 * LateUpdate while seated moves the player onto the seat, passes the driver's input to the horse
 * and eases two pivot transforms. RPCA_ExitSeat restores physics and places the player beside the
 * horse. Separately, the local player adopts a nearby horse and takes damage while far from it.
 */
using System.Linq;
using Landfall;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;

public class Pl_Riding : MonoBehaviour
{
	private Player player;

	public UnityEvent enterSeatEventLocal;

	public UnityEvent exitSeatEventLocal;

	public Transform onlyFollowPosition;

	public Transform followPositionAndRotation;

	private float heartbreakCounter;

	private void Start()
	{
		player = GetComponent<Player>();
	}

	[PunRPC]
	internal void RPCA_EnterSeat(int horseID, int seatID)
	{
		PhotonView horseView = PhotonNetwork.GetPhotonView(horseID);
		if (!horseView)
		{
			return;
		}
		Horse horse = horseView.GetComponent<Horse>();
		// An unknown view, a missing horse or a negative seat index is ignored.
		if (!horse || horse.seats == null || seatID < 0)
		{
			return;
		}
		// Returns null for an index past the end, which is rejected below.
		Horse.Seat seat = horse.seats.ElementAtOrDefault(seatID);
		if (seat == null)
		{
			return;
		}
		player.refs.rig.isKinematic = true;
		player.data.currentSeat = seat;
		if (seatID == 0)
		{
			player.data.isDriver = true;
		}
		else
		{
			player.data.isDriver = false;
		}
		// While seated, the collider is moved to layer 25 and disabled; exiting restores layer 0.
		player.refs.mainCollider.gameObject.layer = 25;
		player.refs.mainCollider.enabled = false;
		if (player.IsLocalPlayer())
		{
			enterSeatEventLocal.Invoke();
		}
		GetComponentInChildren<PlayerCameraYRotation>().ResetRot();
	}

	[PunRPC]
	internal void RPCA_ExitSeat(int horseID, int seatID)
	{
		if (player.data.currentSeat == null)
		{
			return;
		}
		// Dismounting carries the horse's velocity, and angular velocity is zeroed.
		player.refs.rig.velocity = player.data.currentSeat.horse.rig.velocity;
		player.refs.rig.angularVelocity *= 0f;
		player.data.sinceGrounded = 0f;
		player.data.sinceGroundedOrJumped = 0f;
		player.refs.mainCollider.enabled = true;
		// Aligns the pivot with the seat, then steps 1 unit to the horse's right. This reads
		// currentSeat, so it must run before currentSeat is cleared.
		base.transform.position += player.data.currentSeat.seatPos.position - player.refs.horsePivot.transform.position + player.data.currentSeat.horse.transform.right * 1f;
		// Frees the seat for another rider.
		player.data.currentSeat.occupant = null;
		player.data.currentSeat = null;
		// Once out of the seat, the player stands on the ground: grounded, with its jumps back.
		player.refs.movement.Collide(new ColData(base.transform.position, Vector3.up, null));
		player.refs.rig.isKinematic = false;
		player.data.isDriver = false;
		followPositionAndRotation.localRotation = Quaternion.identity;
		onlyFollowPosition.localRotation = Quaternion.identity;
		player.refs.mainCollider.gameObject.layer = 0;
		if (player.IsLocalPlayer())
		{
			exitSeatEventLocal.Invoke();
		}
		GetComponentInChildren<PlayerCameraYRotation>().SaveRot();
	}

	[PunRPC]
	public void RPCA_SetBelovedHorse(int horseID)
	{
		PhotonView horseView = PhotonNetwork.GetPhotonView(horseID);
		if (!horseView)
		{
			return;
		}
		Horse horse = horseView.GetComponent<Horse>();
		if (!horse)
		{
			return;
		}
		player.data.belovedHorse = horse;
		horse.transform.GetComponentInChildren<TeamColorable>().SetColor(player.data.ColourPrimary, player.data.ColourSecondary);
	}

	private void LateUpdate()
	{
		if (player.IsLocalPlayer() && player.data.needHorse)
		{
			if (!player.data.belovedHorse)
			{
				// The first collider in the returned array with a Horse parent wins, which is not
				// necessarily the nearest.
				Collider[] nearby = Physics.OverlapSphere(base.transform.position, 20f);
				foreach (Collider collider in nearby)
				{
					Horse horse = collider.GetComponentInParent<Horse>();
					if (horse)
					{
						player.refs.view.RPC("RPCA_SetBelovedHorse", RpcTarget.All, horse.view.ViewID);
						break;
					}
				}
			}
			else if (Vector3.Distance(base.transform.position, player.data.belovedHorse.transform.position) > 200f && player.data.playerActive && !player.data.isGhost)
			{
				heartbreakCounter += Time.deltaTime;
				// Every 0.5 s beyond 200 units the player takes 5 damage, about 10 per second.
				if (heartbreakCounter > 0.5f)
				{
					heartbreakCounter = 0f;
					TextSplash.instance.PlaySplash("MissMyHorse");
					player.refs.damagable.Call_TakeDamage(new DamageData(5f, Vector3.up, base.transform.position, player.refs.view.ViewID, CauseOfDeathType.HEARTBREAK_HORSE));
				}
			}
		}
		// Everything below runs only while seated.
		if (player.data.currentSeat == null)
		{
			return;
		}
		if (player.data.isDriver && player.IsLocalPlayer())
		{
			player.data.currentSeat.horse.movementInput = player.refs.input.movementInput;
		}
		// Shifts the whole player by the pivot-to-seat offset, so the pivot sits on the seat every
		// frame.
		base.transform.position += player.data.currentSeat.seatPos.position - player.refs.horsePivot.position;
		// A lerp at t = 1 gives the seat rotation, and at t = 0 the horse rotation.
		Quaternion seatRotation = Quaternion.Lerp(player.data.currentSeat.horse.transform.rotation, player.data.currentSeat.seatPos.rotation, 1f);
		Quaternion horseRotation = Quaternion.Lerp(player.data.currentSeat.horse.transform.rotation, player.data.currentSeat.seatPos.rotation, 0f);
		// The full-follow pivot eases at 10 × deltaTime and the position-only pivot at 3 ×
		// deltaTime.
		followPositionAndRotation.rotation = Quaternion.Lerp(followPositionAndRotation.rotation, seatRotation, 10f * Time.deltaTime);
		onlyFollowPosition.rotation = Quaternion.Lerp(onlyFollowPosition.rotation, horseRotation, 3f * Time.deltaTime);
	}
}
