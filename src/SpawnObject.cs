/*
 * Spawns objectToSpawn at this position, facing straight up, either over the Photon network by
 * prefab name or locally. Both paths then pass the new object and this spawner to
 * SpawnedObject.ConfigureNewObject.
 */
using System;
using Photon.Pun;
using UnityEngine;

public class SpawnObject : MonoBehaviour {
	public GameObject objectToSpawn;

	public void Spawn_Photon() {
		GameObject go = PhotonNetwork.Instantiate(objectToSpawn.name, base.transform.position, Quaternion.LookRotation(Vector3.up));
		SpawnedObject.ConfigureNewObject(go, base.gameObject);
	}

	public void Spawn() {
		GameObject go = UnityEngine.Object.Instantiate(objectToSpawn, base.transform.position, Quaternion.LookRotation(Vector3.up));
		SpawnedObject.ConfigureNewObject(go, base.gameObject);
	}
}
