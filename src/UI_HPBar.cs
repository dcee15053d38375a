/*
 * Draws a two-layer health bar. The fill follows health directly, while the white layer catches up
 * only after health has stayed unchanged for 0.2 s, so recent damage shows as a trailing band. The
 * target comes from the inspector, then a parent Player, then the local player once one exists.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

public class UI_HPBar : MonoBehaviour
{
	public ProceduralImage white;
	public ProceduralImage fill;
	private float currentPlayerHP;
	public Player targetPlayer;

	public Transform whiteT;
	public Transform fillT;

	private float fillTarget;

	void Start ()
	{
		if (!targetPlayer)
		{
			targetPlayer = GetComponentInParent<Player>();
		}
	}
	
	private float sinceHealthChange;
	
	void Update ()
	{
		if (!targetPlayer)
		{
			if (Player.localplayer)
			{
				targetPlayer = Player.localplayer;
			}
		}
		
		if (!targetPlayer)
		{
			return;
		}

		sinceHealthChange += Time.deltaTime;
		// Any change in health restarts the 0.2 s wait.
		if (currentPlayerHP != targetPlayer.data.currentHealthPercentage)
		{
			sinceHealthChange = 0;
			currentPlayerHP = targetPlayer.data.currentHealthPercentage;
		}

		if (sinceHealthChange > 0.2f)
		{
			// Converts a percentage to 0..1; for example, 75 becomes 0.75.
			fillTarget = currentPlayerHP / 100f;
		}
		
		if (white)
		{
			white.fillAmount = Mathf.Lerp(white.fillAmount, Mathf.Clamp01(fillTarget), Time.deltaTime * 10f);
		}
		else
		{
			whiteT.localScale = new Vector3(Mathf.Lerp(whiteT.localScale.x, Mathf.Clamp01(fillTarget), Time.deltaTime * 10f),1,1);
		}

		// The mode is chosen by white, not fill. With white set, fill must also be set; without
		// it, whiteT and fillT are scaled on x instead.
		if (white)
		{
			fill.fillAmount = Mathf.Lerp(fill.fillAmount, Mathf.Clamp01(currentPlayerHP / 100f), Time.deltaTime * 10f);
		}
		else
		{
			fillT.localScale = new Vector3(Mathf.Lerp(fillT.localScale.x, Mathf.Clamp01(currentPlayerHP / 100f), Time.deltaTime * 10f),1,1);
		}
	}
}
