using UnityEngine;

/// <summary>
/// Ground and line-of-sight queries against the level geometry: the "Map" and "Terrain" layers, as
/// Pl_Movement and Horse mask their ground rays.
/// </summary>
public static class PhysicsFunctions
{
	private static int GroundMask()
	{
		return LayerMask.GetMask(new string[] { "Map", "Terrain" });
	}

	private static QueryTriggerInteraction Triggers(bool ignoreTriggers)
	{
		return ignoreTriggers ? QueryTriggerInteraction.Ignore : QueryTriggerInteraction.UseGlobal;
	}

	/// <summary>
	/// The ground below from; from itself when there is none.
	/// </summary>
	public static Vector3 GetGroundPos(Vector3 from, bool ignoreTriggers)
	{
		RaycastHit hit;
		if (Physics.Raycast(from, Vector3.down, out hit, float.PositiveInfinity, GroundMask(), Triggers(ignoreTriggers)))
		{
			return hit.point;
		}
		return from;
	}

	/// <summary>
	/// The hit straight below from; its transform is null when nothing is there.
	/// </summary>
	public static RaycastHit GetGroundPosRaycast(Vector3 from)
	{
		RaycastHit hit;
		Physics.Raycast(from, Vector3.down, out hit, float.PositiveInfinity, GroundMask());
		return hit;
	}

	/// <summary>
	/// The first geometry a sphere of the given radius meets on its way from from to to; its
	/// transform is null when the way is clear.
	/// </summary>
	public static RaycastHit GetObstructionPointRaycast(Vector3 from, Vector3 to, float radius, bool ignoreTriggers)
	{
		RaycastHit hit;
		Vector3 way = to - from;
		Physics.SphereCast(from, radius, way, out hit, way.magnitude, GroundMask(), Triggers(ignoreTriggers));
		return hit;
	}

	/// <summary>
	/// Infinity while there is no local player.
	/// </summary>
	public static float DistanceToLocalPlayer(Vector3 pos)
	{
		if (!Player.localplayer)
		{
			return float.PositiveInfinity;
		}
		return Vector3.Distance(pos, Player.localplayer.transform.position);
	}
}
