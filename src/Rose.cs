/*
 * Interacting starts a channel labelled "Grabbing Rose" on the interactor. When the channel
 * finishes, the rose is destroyed and the interactor's team wins.
 */
using System;
using UnityEngine;

public class Rose : MonoBehaviour, IInteractible {
	/// <summary>
	/// The interactor is kept so that GetRose, run later as the channel callback, knows which team
	/// to award.
	/// </summary>
	private Player m_Interactor;

	public void Interact(Player interactor) {
		m_Interactor = interactor;
		m_Interactor.GetComponent<Pl_Chanelling>().DoChanneling(GetRose, base.transform, "Grabbing Rose", 15f);
		Debug.Log("Interact");
	}

	public void GetRose() {
		UnityEngine.Object.Destroy(base.gameObject);
		GM_Adventure.instance.Win(m_Interactor.TeamID);
	}
}
