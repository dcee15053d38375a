/*
 * Keeps a stat as a base value and a multiplier, with a saved copy to reset to.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerStatsEntry
{
	public float baseValue;

	public float multiplier = 1f;

	private float defaultBaseValue;

	private float defaultMultiplier = 1f;

	public void AddStat(PlayerStatsEntry addStat)
	{
		baseValue += addStat.baseValue;
		multiplier *= addStat.multiplier;
	}

	public float GetValue()
	{
		return baseValue * multiplier;
	}

	public int GetValueInt()
	{
		// Rounds up: base 2 and multiplier 1.25 give 2.5, returned as 3.
		return Mathf.CeilToInt(baseValue * multiplier);
	}

	public void ResetToDefault()
	{
		baseValue = defaultBaseValue;
		multiplier = defaultMultiplier;
	}

	public void SaveDefaultValues()
	{
		defaultBaseValue = baseValue;
		defaultMultiplier = multiplier;
	}
}
