/*
 * Plays a list of game-feel effects at this object's position and facing, either on Start when
 * auto is set or when Go is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddGamefeel : MonoBehaviour
{
	public List<GameFeelEffect> effects = new List<GameFeelEffect>();

	public bool auto;

	private void Start()
	{
		if (auto)
		{
			Go();
		}
	}

	public void Go()
	{
		Gamefeel.instance.PlayEffects(effects, base.transform.position, base.transform.forward);
	}
}
