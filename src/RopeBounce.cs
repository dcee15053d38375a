/*
 * Animates a two-point LineRenderer as a loose rope after Go is called. Start stores both
 * endpoints and disables the component, so Update runs only after Go. Go splits the line into ten
 * points, each with a Perlin-noise velocity. Update springs each point toward its target and pulls
 * it toward its neighbour for ten seconds, then restores the straight line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RopeBounce : MonoBehaviour {
	private LineRenderer lineRenderer;

	private Vector3 startPoint;

	private Vector3 endPoint;

	private List<Vector3> targetPoints = new List<Vector3>();

	private List<Vector3> velocities = new List<Vector3>();

	public float randForce = 100f;

	public float drag = 15f;

	public float spring = 15f;

	public float noiseScale = 0.2f;

	private float t;

	private void Start() {
		lineRenderer = GetComponent<LineRenderer>();
		startPoint = lineRenderer.GetPosition(0);
		endPoint = lineRenderer.GetPosition(1);
		base.enabled = false;
	}

	public void Go() {
		base.enabled = true;
		t = 0f;
		velocities.Clear();
		// Ten points spread evenly from startPoint to endPoint, so point i sits at i/9 of the way.
		lineRenderer.positionCount = 10;
		// The random offset makes each Go sample a different part of the noise, so no two bounces
		// look the same.
		int noiseOffset = UnityEngine.Random.Range(0, 1000);
		for (int i = 0; i < lineRenderer.positionCount; i++) {
			Vector3 p = Vector3.Lerp(startPoint, endPoint, i / (lineRenderer.positionCount - 1f));
			// The target is the point's position vector scaled by half.
			targetPoints.Add(p * 0.5f);
			float x = Mathf.PerlinNoise((i + noiseOffset) * noiseScale, (i + 10 + noiseOffset) * noiseScale) - 0.5f;
			// The vertical part of the noise is halved, so the rope swings mostly sideways.
			float y = (Mathf.PerlinNoise((i + 50 + noiseOffset) * noiseScale, (i + 100 + noiseOffset) * noiseScale) - 0.5f) * 0.5f;
			float z = Mathf.PerlinNoise((i + 500 + noiseOffset) * noiseScale, (i + 1000 + noiseOffset) * noiseScale) - 0.5f;
			velocities.Add(new Vector3(x, y, z) * randForce);
			lineRenderer.SetPosition(i, p);
		}
	}

	private void Update() {
		t += Time.deltaTime;
		// After 10 seconds the line snaps back to its two endpoints and rests there.
		if (t > 10f) {
			lineRenderer.positionCount = 2;
			lineRenderer.SetPosition(0, startPoint);
			lineRenderer.SetPosition(1, endPoint);
			base.enabled = false;
			return;
		}
		// The loop starts at 1, so point 0 stays fixed at the start and anchors the rope.
		for (int i = 1; i < lineRenderer.positionCount; i++) {
			Vector3 dir = targetPoints[i] - lineRenderer.GetPosition(i);
			// A point more than 0.5 from its predecessor is pulled halfway back toward it, which
			// keeps the rope from stretching apart.
			if (Vector3.Distance(lineRenderer.GetPosition(i - 1), lineRenderer.GetPosition(i)) > 0.5f) {
				dir += (lineRenderer.GetPosition(i - 1) - lineRenderer.GetPosition(i)) * 0.5f;
			}
			// drag×deltaTime is the blend factor: with a drag of 15 at 60 fps, the velocity moves
			// a quarter of the way toward spring×dir each frame.
			velocities[i] = Vector3.Lerp(velocities[i], dir * spring, drag * Time.deltaTime);
			lineRenderer.SetPosition(i, lineRenderer.GetPosition(i) + velocities[i] * Time.deltaTime);
		}
	}
}
