/*
 * Goo runs Go on every SmoothTerrainUnderBuilding at or below this object, ordered by
 * rangeMultiplier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SmoothChildren : MonoBehaviour {
	public void Goo() {
		List<SmoothTerrainUnderBuilding> smooths = new List<SmoothTerrainUnderBuilding>();
		smooths.AddRange(GetComponentsInChildren<SmoothTerrainUnderBuilding>());
		// s2 is compared with s1, so the order is descending and the largest rangeMultiplier runs
		// first.
		smooths.Sort((SmoothTerrainUnderBuilding s1, SmoothTerrainUnderBuilding s2) => s2.rangeMultiplier.CompareTo(s1.rangeMultiplier));
		for (int i = 0; i < smooths.Count; i++) {
			smooths[i].Go();
		}
	}
}
