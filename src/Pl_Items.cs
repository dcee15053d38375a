/*
 * Tracks which item a player holds and their ammo, bomb and bandage counts. On the local client,
 * number keys 1 to 6 broadcast RPCA_SwitchItem with an index from 0 to 5. Every client then
 * disables all item behaviours, enables the one for that index and sets the held animation. Index
 * -1 holds nothing. Pickups are gated by CanHold, and PickUp clamps the counts to their maximums.
 */
using Landfall.Network;
using Photon.Pun;
using UnityEngine;

public class Pl_Items : MonoBehaviour
{
	public GameObject gun;

	public GameObject bomb;

	public GameObject bandage;

	private int maxAmmo = 40;

	private int maxBombs = 5;

	private int maxBandages = 10;

	private Player player;

	private Throwing throwing;

	private Healing healing;

	private Pl_FlagAndTrumpet flagAndTrumpet;

	private PlayerAnimationHandler anim;

	private float counter;

	private void Start()
	{
		flagAndTrumpet = GetComponent<Pl_FlagAndTrumpet>();
		anim = GetComponentInChildren<PlayerAnimationHandler>();
		throwing = GetComponentInChildren<Throwing>();
		healing = GetComponentInChildren<Healing>();
		player = GetComponent<Player>();
		// Each client equips the gun locally at start, without an RPC.
		RPCA_SwitchItem(0);
	}

	/// <summary>
	/// Item types not listed here always fit.
	/// </summary>
	internal bool CanHold(Pickup pickup)
	{
		if (pickup.itemType == Pickup.ItemType.Ammo)
		{
			return player.data.totalAmmo < maxAmmo;
		}
		if (pickup.itemType == Pickup.ItemType.Bandage)
		{
			return player.data.currentBandage < maxBandages;
		}
		if (pickup.itemType == Pickup.ItemType.Bomb)
		{
			return player.data.currentBombs < maxBombs;
		}
		return true;
	}

	internal void Ghost()
	{
		// Takes effect only on the local client and is not broadcast.
		if (player.IsLocalPlayer())
		{
			RPCA_SwitchItem(-1);
		}
	}

	internal void UnGhost()
	{
		RPCA_SwitchItem(0);
	}

	private void Update()
	{
		if (!player.IsLocalPlayer() || player.data.isGhost || !player.CanDoActions())
		{
			return;
		}
		counter += Time.deltaTime;
		// Switches need at least 0.1 s between them and input must be accepted.
		if (!(counter < 0.1f) && InputHandler.TakeInput())
		{
			for (int i = 0; i < 6; i++)
			{
				// Alpha1 is key code 49, so i from 0 to 5 maps to keys 1 to 6.
				if (Input.GetKeyDown((KeyCode)(49 + i)))
				{
					LandfallRPC.RPC(player.refs.view, "RPCA_SwitchItem", RpcTarget.All, LandfallRPC.RPCRange.Close, i);
					counter = 0f;
					break;
				}
			}
		}
	}

	[PunRPC]
	public void RPCA_SwitchItem(int key)
	{
		// Everything is disabled first, so at most one item behaviour ends up enabled.
		player.refs.gun.enabled = false;
		if (player.IsLocalPlayer())
		{
			MapHandler.instance.enabled = false;
		}
		throwing.enabled = false;
		healing.enabled = false;
		flagAndTrumpet.enabled = false;
		// Only indices 0 to 2 have a held object. Every other index, including -1, the map,
		// trumpet and flag, switches to null.
		player.refs.holding.SwitchTo(key == 0 ? gun : key == 1 ? bomb : key == 2 ? bandage : null);
		if (key == -1)
		{
			anim.SetHeld(PlayerAnimationHandler.HeldObject.Nothing);
		}
		if (key == 0)
		{
			player.refs.gun.enabled = true;
			anim.SetHeld(PlayerAnimationHandler.HeldObject.Gun);
		}
		if (key == 1)
		{
			throwing.enabled = true;
			anim.SetHeld(PlayerAnimationHandler.HeldObject.Bomb);
		}
		if (key == 2)
		{
			healing.enabled = true;
			anim.SetHeld(PlayerAnimationHandler.HeldObject.Bandage);
		}
		if (key == 3)
		{
			if (player.IsLocalPlayer())
			{
				// The map handler is shared, so only the local player's switch enables it.
				MapHandler.instance.enabled = true;
			}
			anim.SetHeld(PlayerAnimationHandler.HeldObject.Map);
		}
		if (key == 4)
		{
			anim.SetHeld(PlayerAnimationHandler.HeldObject.Trumpet);
			flagAndTrumpet.enabled = true;
		}
		if (key == 5)
		{
			// The flag changes only the animation; no behaviour is enabled.
			anim.SetHeld(PlayerAnimationHandler.HeldObject.Flag);
		}
	}

	internal void PickUp(Pickup toPickUp)
	{
		if (toPickUp.itemType == Pickup.ItemType.Ammo)
		{
			// Ammo rises by 5 and is capped: at 38 the result is 43, clamped to 40.
			player.data.totalAmmo += 5;
			player.data.totalAmmo = Mathf.Clamp(player.data.totalAmmo, 0, maxAmmo);
		}
		if (toPickUp.itemType == Pickup.ItemType.Bomb)
		{
			player.data.currentBombs++;
			player.data.currentBombs = Mathf.Clamp(player.data.currentBombs, 0, maxBombs);
		}
		if (toPickUp.itemType == Pickup.ItemType.Bandage)
		{
			player.data.currentBandage++;
			player.data.currentBandage = Mathf.Clamp(player.data.currentBandage, 0, maxBandages);
		}
		// Weapon swaps happen only on the local client.
		if (toPickUp.itemType == Pickup.ItemType.Weapon && player.IsLocalPlayer())
		{
			GetComponent<PlayerWeaponHandler>().Switch(toPickUp);
		}
		player.refs.animationHandler.PlayerPickedUp();
		// A short 0.3 s lockout after any pickup.
		player.DelayActionsFor(0.3f);
	}
}
