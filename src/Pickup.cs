using Photon.Pun;
using UnityEngine;

/// <summary>
/// Loot lying in the world (LootDatabase.DropItem). Taking it gives it to the player on every
/// client and removes it everywhere; a disabled pickup (a TargetObject's display model) cannot be
/// taken.
/// </summary>
public class Pickup : MonoBehaviour, IInteractible
{
	public enum ItemType
	{
		Ammo,
		Bandage,
		Bomb,
		Weapon
	}

	public ItemType itemType;

	/// <summary>
	/// Matches PlayerWeaponHandler.WeaponInstance.weaponID for weapon pickups.
	/// </summary>
	public int weaponID;

	public void Interact(Player interactor)
	{
		if (base.enabled && interactor.refs.items.CanHold(this))
		{
			GetComponent<PhotonView>().RPC("RPCA_PickUp", RpcTarget.All, interactor.refs.view.ViewID);
		}
	}

	[PunRPC]
	private void RPCA_PickUp(int playerViewID)
	{
		// Disabled once taken, so a second request sent before the removal gives nothing.
		if (!base.enabled)
		{
			return;
		}
		base.enabled = false;
		PhotonNetwork.GetPhotonView(playerViewID).GetComponent<Player>().refs.items.PickUp(this);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
