/*
 * Moves a sword beside the play button with a damped spring. On hover it pulls 25 units back along
 * its right direction. Once clicked it thrusts 15 units forward at double stiffness, all in
 * unscaled time.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Landfall.UI.MainMenu;

public class PlayButtonSword : MonoBehaviour
{
	public float Spring = 10f;

	public float Drag = 10f;

	public PlayButton PlayButton;

	private Vector3 m_localPosistion;

	private Vector3 m_velocity;

	private void Awake()
	{
		// The rest position is captured once, and every target is an offset from it.
		m_localPosistion = base.transform.localPosition;
	}

	private void Update()
	{
		Vector3 target = (PlayButton.HoveredOn ? (m_localPosistion - base.transform.right * 25f) : m_localPosistion);
		var springMultiplier = 1;
		if (PlayButton.Clicked)
		{
			target = m_localPosistion + base.transform.right * 15f;
			springMultiplier = 2;
		}
		Vector3 offset = target - base.transform.localPosition;
		m_velocity = FRILerp.Lerp(m_velocity, offset * Spring * springMultiplier, Drag, useTimeScale: false);
		base.transform.localPosition += m_velocity * Time.unscaledDeltaTime;
	}
}
