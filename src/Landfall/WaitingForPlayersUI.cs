/*
 * Waiting-room panel reached through static calls on the first instance to start; later instances
 * leave the static reference alone. The panel starts hidden, and while visible its text shows how
 * many slots in the current Photon room are still free. A revolver chamber image turns in
 * repeating steps of 60 degrees, one coroutine at a time.
 */
using System.Collections;
using Photon.Pun;
using TMPro;
using UnityEngine;

namespace Landfall;

public class WaitingForPlayersUI : MonoBehaviour
{
	public AnimationCurve revolverChamberAnimationCurve;

	public RectTransform revolverChamberUI;

	public TextMeshProUGUI waitingText;

	private static WaitingForPlayersUI _instance;

	private bool playingChamberAnim;

	public GameObject ui;

	private void Start()
	{
		if (_instance != null && _instance != this)
		{
			return;
		}
		_instance = this;
		CloseUI();
	}

	public static void ShowUI()
	{
		if (_instance == null)
		{
			Debug.LogError("FAILED TO SHOW WAIT FOR PLAYERS UI. NULL. BAD");
		}
		else
		{
			_instance.ui.SetActive(value: true);
		}
	}

	public static void CloseUI()
	{
		if (_instance == null)
		{
			Debug.LogError("FAILED TO CLOSE WAIT FOR PLAYERS UI. NULL. BAD");
		}
		else
		{
			_instance.ui.SetActive(value: false);
		}
	}

	private void Update()
	{
		if (!playingChamberAnim)
		{
			StartCoroutine(ChamberRevolveCorutine());
		}
		if (_instance.ui.activeSelf)
		{
			// A room with MaxPlayers 4 and one player shows "WAITING FOR 3 PLAYERS...".
			waitingText.text = "WAITING FOR " + (PhotonNetwork.CurrentRoom.MaxPlayers - PhotonNetwork.CurrentRoom.Players.Count) + " PLAYERS...";
		}
	}

	private IEnumerator ChamberRevolveCorutine()
	{
		playingChamberAnim = true;
		float startAngle = revolverChamberUI.localEulerAngles.z;
		Keyframe key = revolverChamberAnimationCurve.keys[revolverChamberAnimationCurve.keys.Length - 1];
		float length = key.time;
		float t = 0f;
		while (t < length)
		{
			// Time runs at double speed, so a curve ending at 1 lasts half a second; each curve
			// unit turns the chamber -60 degrees.
			t += Time.unscaledDeltaTime * 2f;
			float addAngle = revolverChamberAnimationCurve.Evaluate(t);
			addAngle *= -60f;
			revolverChamberUI.localRotation = Quaternion.Euler(0f, 0f, startAngle + addAngle);
			yield return null;
		}
		// Snapping to exactly 60 degrees past the start keeps the steps from drifting.
		revolverChamberUI.localRotation = Quaternion.Euler(0f, 0f, startAngle - 60f);
		playingChamberAnim = false;
	}

	public static bool Open()
	{
		if (_instance == null)
		{
			return false;
		}
		return _instance.ui.activeSelf;
	}
}
