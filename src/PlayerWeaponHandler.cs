/*
 * Swaps the player's weapon when a matching pickup is taken. Switch drops the current weapon's
 * pickup and tells every client over Photon which list index to equip; each client then waits,
 * resets the held item and replaces the player's cards with the new weapon's card.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class PlayerWeaponHandler : MonoBehaviour
{
	[System.Serializable]
	public class WeaponInstance
	{
		public int weaponID;

		public CardUpgrade weaponCard;

		public GameObject weaponModel;

		public GameObject weaponPickup;
	}

	public List<WeaponInstance> weapons = new List<WeaponInstance>();

	private WeaponInstance currentWeapon;

	private Player player;

	private void Start()
	{
		player = GetComponent<Player>();
		// Expects at least one configured weapon; the first is equipped at start.
		currentWeapon = weapons[0];
	}

	private void Update()
	{
	}

	private WeaponInstance GetWeapon(Pickup toPickup)
	{
		for (int i = 0; i < weapons.Count; i++)
		{
			if (toPickup.weaponID == weapons[i].weaponID)
			{
				return weapons[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the list index of the entry with the same card, not its weaponID field; RPCA_Switch
	/// takes this index.
	/// </summary>
	private int GetWeaponID(WeaponInstance weapon)
	{
		for (int i = 0; i < weapons.Count; i++)
		{
			if (weapons[i].weaponCard == weapon.weaponCard)
			{
				return i;
			}
		}
		return -1;
	}

	internal void Switch(Pickup toPickUp)
	{
		WeaponInstance weapon = GetWeapon(toPickUp);
		// A pickup that matches no weapon switches nothing, and the current weapon is kept.
		if (weapon == null)
		{
			return;
		}
		LootDatabase.instance.DropItem(LootDatabase.instance.GetItemID(currentWeapon.weaponPickup), player.refs.rightHand.position, base.transform.rotation, 0f);
		player.refs.view.RPC("RPCA_Switch", RpcTarget.All, GetWeaponID(weapon));
	}

	[PunRPC]
	public void RPCA_Switch(int weaponID)
	{
		if (weaponID < 0 || weaponID >= weapons.Count)
		{
			return;
		}
		StartCoroutine(SwitchAfterDelay());
		IEnumerator SwitchAfterDelay()
		{
			// Actions are held for 0.7 seconds, longer than the 0.5 second wait, so the player
			// cannot act while the cards change.
			player.DelayActionsFor(0.7f);
			yield return new WaitForSeconds(0.5f);
			player.refs.items.RPCA_SwitchItem(0);
			WeaponInstance weaponInstance = weapons[weaponID];
			player.RemoveCards();
			player.AddCard(weaponInstance.weaponCard);
			currentWeapon = weaponInstance;
			player.data.currentWeaponID = weaponID;
			player.refs.animationHandler.SwappedItem();
		}
	}
}
