/*
 * Single-instance kill banner: PlayKillAnim writes the given player name and restarts the
 * "KillAnim" animation from its start.
 */
using TMPro;
using UnityEngine;

public class KillAnim : MonoBehaviour
{
	private void Start()
	{
		KillAnim.instance = this;
		this.text = base.GetComponentInChildren<TextMeshProUGUI>();
		this.anim = base.GetComponentInChildren<Animator>();
	}

	public void PlayKillAnim(string playerName)
	{
		this.anim.Play("KillAnim", 0, 0f);
		this.text.text = playerName;
	}

	public static KillAnim instance;

	private Animator anim;

	private TextMeshProUGUI text;
}
