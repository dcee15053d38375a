using Photon.Pun;
using UnityEngine;

/// <summary>
/// Remembers who spawned an object (bullet, bomb, explosion, held item), so its effects know
/// their owner and colour.
/// </summary>
public class SpawnedObject : MonoBehaviour
{
	public GameObject spawner;

	/// <summary>
	/// Black means no tint (Card_ProjectileColor, SpawnedObjectColor).
	/// </summary>
	public Color color = Color.black;

	/// <summary>
	/// True on the client that owns the spawner; an object without a spawner (a kick) asks its own
	/// PhotonView.
	/// </summary>
	public bool IsMine
	{
		get
		{
			PhotonView view = (spawner ? spawner : base.gameObject).GetComponentInParent<PhotonView>();
			return view && view.IsMine;
		}
	}

	/// <summary>
	/// The spawner's ViewID, sent as the damage owner; -1 when there is none.
	/// </summary>
	public int GetOwnerID()
	{
		PhotonView view = spawner ? spawner.GetComponentInParent<PhotonView>() : null;
		return view ? view.ViewID : -1;
	}

	/// <summary>
	/// A spawner that was itself spawned hands on its own spawner and colour, so an explosion
	/// from a thrown bomb belongs to the thrower.
	/// </summary>
	public static void ConfigureNewObject(GameObject obj, GameObject spawner)
	{
		SpawnedObject spawned = obj.GetComponent<SpawnedObject>();
		if (!spawned)
		{
			spawned = obj.AddComponent<SpawnedObject>();
		}
		SpawnedObject parent = spawner.GetComponent<SpawnedObject>();
		spawned.spawner = parent && parent.spawner ? parent.spawner : spawner;
		if (parent)
		{
			spawned.color = parent.color;
		}
	}
}
