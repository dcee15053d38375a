/*
 * Switches a player between ghost and living states: GetGhost sets the flag at once and, a frame
 * later, puts items into ghost mode, disables every body part collider under the root and applies
 * ghostMat; UnGhost reverses each step and restores the stored colours and armour.
 */
using System.Collections;
using Landfall;
using Sirenix.Utilities;
using UnityEngine;

internal class GhostHandler : MonoBehaviour
{
	private void Start()
	{
		this.player = base.GetComponent<Player>();
	}

	private void Update()
	{
		// The DEAD effect is requested again every frame while the local player stays a ghost.
		if (this.player.IsLocalPlayer() && this.player.data.isGhost)
		{
			Gamefeel.instance.EnableObjects("DEAD", 0.1f, default(Vector3), 0f);
		}
	}

	public void UnGhost()
	{
		// A revived player comes back at 25 percent health, and Pl_Revive is switched off.
		this.player.data.currentHealthPercentage = 25f;
		this.player.data.isGhost = false;
		base.GetComponent<Pl_Revive>().enabled = false;
		foreach (BodyPartCollider bodyPartCollider in base.transform.root.GetComponentsInChildren<BodyPartCollider>())
		{
			bodyPartCollider.GetComponent<Collider>().enabled = true;
		}
		foreach (KnightRenderer knightRenderer in base.GetComponentsInChildren<KnightRenderer>(true))
		{
			knightRenderer.ResetMats();
		}
		base.GetComponentsInChildren<TeamColorable>(true).ForEach(delegate(TeamColorable colorable)
		{
			colorable.SetColor(this.player.data.ColourPrimary, this.player.data.ColourSecondary);
		});
		this.player.GetComponentsInChildren<KnightVisuals>().ForEach(delegate(KnightVisuals visuals)
		{
			visuals.SetArmorIndex(this.player.data.armorIndex);
		});
		// Item restore waits a frame, so it runs after the visuals have been reset.
		base.StartCoroutine(this.UnGhostItemsNextFrame());
	}

	public void GetGhost()
	{
		this.player.data.isGhost = true;
		base.StartCoroutine(this.GetGhostNextFrame());
	}

	private IEnumerator GetGhostNextFrame()
	{
		// Any plain yield value, 1 or 2 alike, waits a single frame before the rest runs.
		yield return 1;
		base.GetComponent<Pl_Items>().Ghost();
		foreach (BodyPartCollider bodyPartCollider in base.transform.root.GetComponentsInChildren<BodyPartCollider>())
		{
			bodyPartCollider.GetComponent<Collider>().enabled = false;
		}
		foreach (KnightRenderer knightRenderer in base.GetComponentsInChildren<KnightRenderer>(true))
		{
			knightRenderer.SetGhostMat(this.ghostMat);
		}
	}

	private IEnumerator UnGhostItemsNextFrame()
	{
		yield return 2;
		base.GetComponent<Pl_Items>().UnGhost();
	}

	public Material ghostMat;

	private Player player;
}
