using System.Collections;
using Landfall;
using Sirenix.Utilities;
using UnityEngine;

// Token: 0x02000139 RID: 313
internal class GhostHandler : MonoBehaviour
{
	// Token: 0x060009EC RID: 2540 RVA: 0x0004973B File Offset: 0x0004793B
	private void Start()
	{
		this.player = base.GetComponent<Player>();
	}

	// Token: 0x060009ED RID: 2541 RVA: 0x00049749 File Offset: 0x00047949
	private void Update()
	{
		if (this.player.IsLocalPlayer() && this.player.data.isGhost)
		{
			// Re-enabled every frame while the local player is a ghost, with a short 0.1 duration,
			// so the effect ends soon after the ghost state ends.
			Gamefeel.instance.EnableObjects("DEAD", 0.1f, default(Vector3), 0f);
		}
	}

	// Token: 0x060009EE RID: 2542 RVA: 0x00049788 File Offset: 0x00047988
	public void UnGhost()
	{
		// Revived players come back at 25% health, not full.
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
		// Item restore waits two frames, so it runs after the visuals have been reset.
		base.StartCoroutine(this.db());
	}

	// Token: 0x060009EF RID: 2543 RVA: 0x000498B5 File Offset: 0x00047AB5
	public void GetGhost()
	{
		this.player.data.isGhost = true;
		base.StartCoroutine(this.GetGhostNextFrame());
	}

	// Token: 0x060009F0 RID: 2544 RVA: 0x000498D6 File Offset: 0x00047AD6
	private IEnumerator GetGhostNextFrame()
	{
		// Waits one frame so that isGhost is already set before the items and visuals change.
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
		yield break;
	}

	// Token: 0x060009F1 RID: 2545 RVA: 0x000498E5 File Offset: 0x00047AE5
	private IEnumerator db()
	{
		yield return 2;
		base.GetComponent<Pl_Items>().UnGhost();
		yield break;
	}

	// Token: 0x040008A8 RID: 2216
	public Material ghostMat;

	// Token: 0x040008A9 RID: 2217
	private Player player;
}
