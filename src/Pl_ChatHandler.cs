/*
 * Shows a floating speech bubble over a player with their latest chat message. On the local
 * client, Return toggles typing, and typed characters build currentChatMessage. The second Return
 * sends the message with LandfallRPC at mid range. Each receiving client filters the text, shows
 * it in textObj and resets sinceChat. sinceChat then drives a spring that grows the bubble, holds
 * it, shrinks it and hides it while it turns toward the active camera.
 */
using System;
using System.Text.RegularExpressions;
using Landfall.Network;
using Photon.Pun;
using TMPro;
using UnityEngine;

public class Pl_ChatHandler : MonoBehaviour
{
	private Player player;

	public GameObject chatObj;

	public TextMeshPro textObj;

	/// <summary>
	/// Starting above the 8 s display window keeps the bubble hidden until the first message
	/// arrives.
	/// </summary>
	private float sinceChat = 10f;

	private float vel;

	/// <summary>
	/// chatS is the bubble's current uniform scale and vel is its rate of change; together they are
	/// the spring's state.
	/// </summary>
	private float chatS;

	private float spring = 15f;

	private float drag = 15f;

	/// <summary>
	/// The word lists are checked in declaration order by GetFilteredChatMessage, so the first
	/// category that matches decides the replacement line.
	/// </summary>
	private string[] racialSlurs = new string[64]
	{
		"Nigger", "niggah", "Neger", "Niger", "Negro", "Chink", "Cholo", "Coon", "gypsy", "kike",
		"niglet", "paki", "Spic", "spick", "spik", "spig", "nggr", "n1gger", "n1ger", "nogger",
		"nigga", "n199a", "nibba", "sig heil", "hitler", "gas the jews", "kill the jews", "kill the blacks", "Baluga", "nigg4",
		"nigg3r", "n1gg3r", "niggr", "kill all jews", "kill all blacks", "MAGA", "N'er", "nigress", "n1g3r", "nugger",
		"kkk", "Ni99er", "igger", "Nig9er", "Ni9ger", "Ni993r", "Nig93r", "Ni9g3r", "N|gger", "N|gg3r",
		"N|g93r", "N|993r", "N|9g3r", "N|9ger", "N|g9er", "N1gger", "N19ger", "N1g9er", "N199er", "N1gg3r",
		"N1993r", "N19g3r", "N1g93r", "Nigg3r"
	};

	private string[] homophobicSlurs = new string[11]
	{
		"Fag", "faggot", "queer", "dyke", "homo", "sissy", "tranny", "shemale", "f4ggot", "f4g",
		"tr4nny"
	};

	private string[] sexistSlurs = new string[7] { "whore", "wh0re", "bitch", "cunt", "slut", "pussy", "thot" };

	private string[] ablistAndMiscSlurs = new string[9] { "retard", "fucktard", "mongoloid", "midget", "retarded", "tard", "ret4rd", "cuck", "mongo" };

	private void Start()
	{
		player = GetComponent<Player>();
	}

	/// <summary>
	/// Returns false when there is no local player.
	/// </summary>
	public static bool IsChatting()
	{
		if (Player.localplayer && Player.localplayer.data.isChatting)
		{
			return true;
		}
		return false;
	}

	[PunRPC]
	private void RPCA_Chat(string chatMessage)
	{
		// Filtering happens on each receiving client, so each client filters the text it displays.
		chatMessage = GetFilteredChatMessage(chatMessage);
		textObj.text = chatMessage;
		sinceChat = 0f;
		// The bubble snaps to face this direction once; Update then eases it toward the camera.
		chatObj.transform.rotation = Quaternion.LookRotation(GetDir());
	}

	private Vector3 GetDir()
	{
		// The local player's own bubble first faces along its model's forward. Other players'
		// bubbles face the camera, since LookRotation points forward along camera minus bubble.
		if (player.IsLocalPlayer())
		{
			return player.refs.animationHandler.transform.forward;
		}
		return ActiveCamera.instance.transform.position - chatObj.transform.position;
	}

	private void Update()
	{
		if (player.IsLocalPlayer())
		{
			if (Input.GetKeyDown(KeyCode.Return))
			{
				player.data.isChatting = !player.data.isChatting;
				// Only a non-empty draft is sent when typing mode is closed.
				if (!player.data.isChatting && player.data.currentChatMessage != "")
				{
					LandfallRPC.RPC(player.refs.view, "RPCA_Chat", RpcTarget.All, LandfallRPC.RPCRange.Mid, player.data.currentChatMessage);
					player.data.currentChatMessage = "";
				}
			}
			if (player.data.isChatting)
			{
				string inputString = Input.inputString;
				for (int i = 0; i < inputString.Length; i++)
				{
					char c = inputString[i];
					// Newline and carriage return are dropped, backspace removes the last
					// character if any, and every other character is appended.
					switch (c)
					{
					case '\n':
					case '\r':
						continue;
					case '\b':
						if (player.data.currentChatMessage.Length > 0)
						{
							player.data.currentChatMessage = player.data.currentChatMessage.Substring(0, player.data.currentChatMessage.Length - 1);
						}
						continue;
					}
					player.data.currentChatMessage += c;
				}
			}
			else
			{
				// While not typing, the draft is cleared every frame.
				player.data.currentChatMessage = "";
			}
		}
		sinceChat += Time.deltaTime;
		// The first 5 s spring the scale toward 1, then toward 0. If the scale overshoots below 0,
		// sinceChat jumps to 10, so the next frame hides the bubble. Otherwise it hides at 8 s.
		if (sinceChat < 8f)
		{
			if (sinceChat < 5f)
			{
				// The target velocity is the distance to the goal times spring: at chatS 0.2 it is
				// 0.8 × 15 = 12.
				vel = FRILerp.Lerp(vel, (1f - chatS) * spring, drag);
			}
			else
			{
				vel = FRILerp.Lerp(vel, (0f - chatS) * spring, drag);
				if (chatS < 0f)
				{
					sinceChat = 10f;
				}
			}
			chatS += Time.deltaTime * vel;
			chatObj.transform.localScale = chatS * Vector3.one;
			// The rotation eases toward the camera each frame, at a rate of 5 × deltaTime.
			chatObj.transform.rotation = Quaternion.Lerp(chatObj.transform.rotation, Quaternion.LookRotation(ActiveCamera.instance.transform.position - chatObj.transform.position), Time.deltaTime * 5f);
			if (!chatObj.activeSelf)
			{
				chatObj.SetActive(value: true);
			}
		}
		else if (chatObj.activeSelf)
		{
			chatObj.SetActive(value: false);
		}
	}

	private string GetFilteredChatMessage(string inputMessage)
	{
		for (int i = 0; i < racialSlurs.Length; i++)
		{
			// A listed word standing on its own, ignoring case; inside a longer word it does not
			// trigger. The first list that matches decides which canned line replaces the whole
			// message.
			if (ContainsWord(inputMessage, racialSlurs[i]))
			{
				return "I'm a bit racist to be honest";
			}
		}
		for (int j = 0; j < homophobicSlurs.Length; j++)
		{
			if (ContainsWord(inputMessage, homophobicSlurs[j]))
			{
				return "Its great that people can chose who to love";
			}
		}
		for (int k = 0; k < sexistSlurs.Length; k++)
		{
			if (ContainsWord(inputMessage, sexistSlurs[k]))
			{
				return "I'm a bit sexist to be honset";
			}
		}
		for (int l = 0; l < ablistAndMiscSlurs.Length; l++)
		{
			if (ContainsWord(inputMessage, ablistAndMiscSlurs[l]))
			{
				return "I say mean things online. Sorry about that";
			}
		}
		// No listed word was found, so the message passes through unchanged.
		return inputMessage;
	}

	/// <summary>
	/// The word or phrase with no letter or digit on either side, ignoring case: "tard" is in
	/// "you tard" but not in "tardy".
	/// </summary>
	private static bool ContainsWord(string message, string word)
	{
		// Regex.Escape makes characters such as '|' literal. Only ASCII letters and digits block a
		// match, so punctuation or spaces next to the word still count as boundaries.
		return Regex.IsMatch(message, "(?<![A-Za-z0-9])" + Regex.Escape(word) + "(?![A-Za-z0-9])", RegexOptions.IgnoreCase);
	}
}
