/*
 * A networked target that displays a random loot item. Update waits until the client is in a
 * Photon room. The owning client then picks an item and sends a buffered RPC to all clients, each
 * of which spawns the model at ItemSpot. On death the model is removed and, near the local player,
 * the rope bounces; the damage owner's client drops the item as loot.
 */
using System;
using Photon.Pun;
using UnityEngine;

public class TargetObject : MonoBehaviour {
	private PhotonView view;

	private GameObject spawnedItemModel;

	private Transform itemSpot;

	private int itemID;

	private bool inited;

	private void Start() {
		view = GetComponent<PhotonView>();
		GetComponent<DamagableEvent>().dieAction_DmgOwner += Die_DmgOwner;
		GetComponent<DamagableEvent>().dieAction += Die;
		itemSpot = base.transform.Find("ItemSpot");
	}

	private void DoStart() {
		inited = true;
		if (view.IsMine) {
			int item = LootDatabase.instance.GetRandomItemID();
			// AllBuffered means clients that join later also receive the chosen item.
			view.RPC("RPCA_Init", RpcTarget.AllBuffered, item);
		}
	}

	[PunRPC]
	private void RPCA_Init(int id) {
		itemID = id;
		spawnedItemModel = Instantiate(LootDatabase.instance.loot[itemID].lootObject, itemSpot.transform.position, itemSpot.transform.rotation, itemSpot);
		// Pickup is disabled so the displayed model cannot be collected directly.
		spawnedItemModel.GetComponent<Pickup>().enabled = false;
	}

	private void Update() {
		if (!inited) {
			if (!PhotonNetwork.InRoom) {
				return;
			}
			DoStart();
		}
	}

	private void Die() {
		Destroy(spawnedItemModel);
		if (PhysicsFunctions.DistanceToLocalPlayer(base.transform.position) < 500f) {
			GetComponentInChildren<RopeBounce>().Go();
		}
	}

	private void Die_DmgOwner() {
		LootDatabase.instance.DropItem(itemID, spawnedItemModel.transform.position, spawnedItemModel.transform.rotation);
	}
}
