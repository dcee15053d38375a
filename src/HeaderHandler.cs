/*
 * Shows a title and subtitle banner for game events through the single instance set in Start.
 * PlayerHeader maps each HeaderType to a sound played at the local player's position and an
 * uppercased pair of texts. For the two town-entry types it also sends an analytics event through
 * PlayfabHandler. It then restarts the "HeaderCalm" animation from its first frame.
 * Player.localplayer and SFX_Player.instance must exist before any matched type is shown. A type
 * with no branch leaves both texts empty but still replays the animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landfall.Playfab;
using TMPro;
using UnityEngine;

public class HeaderHandler : MonoBehaviour
{
	private void Start()
	{
		// Assigned in Start, so instance stays null until this object's first frame.
		HeaderHandler.instance = this;
	}

	public static HeaderHandler instance;

	public TextMeshProUGUI headerText;

	public TextMeshProUGUI subtitleText;

	public SFX_Instance sfx_KnightsApproaching;

	public SFX_Instance sfx_TownNearby_Empty;

	public SFX_Instance sfx_TownNearby_Occupied;

	public SFX_Instance sfx_EnterTown_Empty;

	public SFX_Instance sfx_EnterTown_Occupied;

	public SFX_Instance sfx_Nightfall;

	public SFX_Instance sfx_Dawn;

	/// <summary>
	/// townName is read only by the two EnterTown types; the other types ignore it.
	/// </summary>
	public void PlayerHeader(HeaderType headerType, string townName = "")
	{
		string header = "";
		string subtitle = "";
		if (headerType == HeaderType.Knights)
		{
			SFX_Player.instance.PlaySFX(this.sfx_KnightsApproaching, Player.localplayer.transform.position, null, null, 1f, false);
			header = "Knights approaching".ToUpper();
			subtitle = "On your guard".ToUpper();
		}
		if (headerType == HeaderType.TownNearby_Empty)
		{
			SFX_Player.instance.PlaySFX(this.sfx_TownNearby_Empty, Player.localplayer.transform.position, null, null, 1f, false);
			header = "Town nearby".ToUpper();
			subtitle = "It looks empty".ToUpper();
		}
		if (headerType == HeaderType.TownNearby_Occupied)
		{
			SFX_Player.instance.PlaySFX(this.sfx_TownNearby_Occupied, Player.localplayer.transform.position, null, null, 1f, false);
			header = "Town nearby".ToUpper();
			subtitle = "They hear your approach".ToUpper();
		}
		if (headerType == HeaderType.EnterTown_Empty)
		{
			SFX_Player.instance.PlaySFX(this.sfx_EnterTown_Empty, Player.localplayer.transform.position, null, null, 1f, false);
			header = townName.ToUpper();
			subtitle = "The town lays quiet".ToUpper();
			// Whitespace is stripped for the event name, so a town called "North Gate" sends
			// "entered_town_NorthGate", while the TownName field keeps the space.
			string townKey = new string((from c in townName.ToCharArray()
			where !char.IsWhiteSpace(c)
			select c).ToArray());
			PlayfabHandler.SendPlaystreamEvent(string.Format("entered_town_{0}", townKey), new Dictionary<string, string>
			{
				{
					"TownName",
					townName
				}
			});
		}
		if (headerType == HeaderType.EnterTown_Occupied)
		{
			SFX_Player.instance.PlaySFX(this.sfx_EnterTown_Occupied, Player.localplayer.transform.position, null, null, 1f, false);
			header = townName.ToUpper();
			subtitle = "Company awaits".ToUpper();
			string townKey = new string((from c in townName.ToCharArray()
			where !char.IsWhiteSpace(c)
			select c).ToArray());
			PlayfabHandler.SendPlaystreamEvent(string.Format("entered_town_{0}", townKey), new Dictionary<string, string>
			{
				{
					"TownName",
					townName
				}
			});
		}
		if (headerType == HeaderType.Nightfall)
		{
			SFX_Player.instance.PlaySFX(this.sfx_Nightfall, Player.localplayer.transform.position, null, null, 1f, false);
			header = "Night falls".ToUpper();
			subtitle = "Take shelter in town".ToUpper();
		}
		if (headerType == HeaderType.Dawn)
		{
			SFX_Player.instance.PlaySFX(this.sfx_Dawn, Player.localplayer.transform.position, null, null, 1f, false);
			header = "Morning dawns".ToUpper();
			subtitle = "Make haste".ToUpper();
		}
		this.headerText.text = header;
		this.subtitleText.text = subtitle;
		// Playing from normalized time 0 restarts the banner even if it is already showing.
		base.GetComponent<Animator>().Play("HeaderCalm", 0, 0f);
	}
}
