/*
 * Holds sixteen stat entries for a player and applies one operation to all of them in a fixed
 * order. Each operation builds a list pairing every entry with its counterpart in another
 * PlayerStats, or with null, then calls one entry method across the list. SaveDefaultStats has to
 * run before ResetValues, or the reset restores a base of zero and a multiplier of one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerStats
{
	/// <summary>
	/// Pairs an entry of this object with the matching entry of another, or with null when none is
	/// given.
	/// </summary>
	public class StatOperation
	{
		public PlayerStatsEntry originalStat;

		public PlayerStatsEntry operatorStat;

		public StatOperation(PlayerStatsEntry originalStat, PlayerStatsEntry operatorStat)
		{
			this.originalStat = originalStat;
			this.operatorStat = operatorStat;
		}
	}

	public PlayerStatsEntry Health;

	public PlayerStatsEntry LifeSteal;

	public PlayerStatsEntry Speed;

	public PlayerStatsEntry AbilityCooldown;

	public PlayerStatsEntry FireRate;

	public PlayerStatsEntry Spread;

	public PlayerStatsEntry ReloadSpeed;

	public PlayerStatsEntry Ammo;

	public PlayerStatsEntry NrOfProjectiles;

	public PlayerStatsEntry Damage;

	public PlayerStatsEntry ProjectileSpeed;

	public PlayerStatsEntry ProjectileBounces;

	public PlayerStatsEntry AmmoConsumption;

	public PlayerStatsEntry MinRange;

	public PlayerStatsEntry MaxRange;

	public PlayerStatsEntry MaxRangeDamageMultiplier;

	/// <summary>
	/// A new stat field needs a line here too, or AddStats, ResetValues and SaveDefaultStats all
	/// skip it.
	/// </summary>
	private List<StatOperation> GetStatsToOperate(PlayerStats opStats = null)
	{
		List<StatOperation> list = new List<StatOperation>();
		list.Add(new StatOperation(Health, (opStats != null) ? opStats.Health : null));
		list.Add(new StatOperation(LifeSteal, (opStats != null) ? opStats.LifeSteal : null));
		list.Add(new StatOperation(Speed, (opStats != null) ? opStats.Speed : null));
		list.Add(new StatOperation(AbilityCooldown, (opStats != null) ? opStats.AbilityCooldown : null));
		list.Add(new StatOperation(FireRate, (opStats != null) ? opStats.FireRate : null));
		list.Add(new StatOperation(Spread, (opStats != null) ? opStats.Spread : null));
		list.Add(new StatOperation(ReloadSpeed, (opStats != null) ? opStats.ReloadSpeed : null));
		list.Add(new StatOperation(Ammo, (opStats != null) ? opStats.Ammo : null));
		list.Add(new StatOperation(NrOfProjectiles, (opStats != null) ? opStats.NrOfProjectiles : null));
		list.Add(new StatOperation(Damage, (opStats != null) ? opStats.Damage : null));
		list.Add(new StatOperation(ProjectileSpeed, (opStats != null) ? opStats.ProjectileSpeed : null));
		list.Add(new StatOperation(ProjectileBounces, (opStats != null) ? opStats.ProjectileBounces : null));
		list.Add(new StatOperation(AmmoConsumption, (opStats != null) ? opStats.AmmoConsumption : null));
		list.Add(new StatOperation(MinRange, (opStats != null) ? opStats.MinRange : null));
		list.Add(new StatOperation(MaxRange, (opStats != null) ? opStats.MaxRange : null));
		list.Add(new StatOperation(MaxRangeDamageMultiplier, (opStats != null) ? opStats.MaxRangeDamageMultiplier : null));
		return list;
	}

	/// <summary>
	/// Example: Damage base 10 and multiplier 1, plus base 5 and multiplier 1.2, gives base 15 and
	/// multiplier 1.2, a value of 18. addStats must be given, since AddStat reads every paired
	/// entry.
	/// </summary>
	public void AddStats(PlayerStats addStats)
	{
		List<StatOperation> statsToOperate = GetStatsToOperate(addStats);
		for (int i = 0; i < statsToOperate.Count; i++)
		{
			statsToOperate[i].originalStat.AddStat(statsToOperate[i].operatorStat);
		}
	}

	public void ResetValues()
	{
		// No operator is needed here, so every pairing is left null.
		List<StatOperation> statsToOperate = GetStatsToOperate();
		for (int i = 0; i < statsToOperate.Count; i++)
		{
			statsToOperate[i].originalStat.ResetToDefault();
		}
	}

	internal void SaveDefaultStats()
	{
		List<StatOperation> statsToOperate = GetStatsToOperate();
		for (int i = 0; i < statsToOperate.Count; i++)
		{
			statsToOperate[i].originalStat.SaveDefaultValues();
		}
	}
}
