/*
 * FetchColorables collects the distinct TeamColorable components found on or above colliders
 * within fetchRange. ColorColorables then gives all of them one pair of colors.
 */
using System;
using System.Collections.Generic;
using Landfall;
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	public List<TeamColorable> colorables = new List<TeamColorable>();

	public float fetchRange = 20f;

	public void FetchColorables() {
		colorables.Clear();
		Collider[] hits = Physics.OverlapSphere(base.transform.position, fetchRange);
		for (int i = 0; i < hits.Length; i++) {
			TeamColorable teamC = hits[i].GetComponentInParent<TeamColorable>();
			// Several colliders under one colorable would otherwise add it more than once.
			if (teamC && !colorables.Contains(teamC)) {
				colorables.Add(teamC);
			}
		}
	}

	private void Start() {
	}

	private void Update() {
	}

	internal void ColorColorables(int c1, int c2) {
		colorables.ForEach(delegate(TeamColorable c) {
			c.SetColor(c1, c2);
		});
	}
}
