/*
 * Shows fewer of its child props as the local player gets farther away, checking the distance once
 * every 60 frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropGroup : MonoBehaviour
{
	public enum CurrentDist
	{
		Close,
		Mid,
		Far
	}

	private List<GameObject> close = new List<GameObject>();

	private List<GameObject> mid = new List<GameObject>();

	private List<GameObject> far = new List<GameObject>();

	private int midRatio = 2;

	private int farRatio = 6;

	private float midRange = 2500f;

	private float farRange = 5000f;

	private int frequency = 60;

	private int framesSinceCheck;

	private CurrentDist currentDist;

	internal bool isTerrain;

	private void Start()
	{
		// A random start spreads the checks of many groups over different frames.
		framesSinceCheck = Random.Range(0, frequency);
		int midCount = 0;
		int farCount = 0;
		// Every child is close, every second child (indices 1, 3, 5 and so on) also mid, and every
		// sixth (5, 11 and so on) also far, so far props are a subset of mid.
		for (int i = 0; i < base.transform.childCount; i++)
		{
			close.Add(base.transform.GetChild(i).gameObject);
			midCount++;
			farCount++;
			if (midCount >= midRatio)
			{
				mid.Add(base.transform.GetChild(i).gameObject);
				midCount = 0;
			}
			if (farCount >= farRatio)
			{
				far.Add(base.transform.GetChild(i).gameObject);
				farCount = 0;
			}
		}
	}

	private void Update()
	{
		if (!Player.localplayer)
		{
			return;
		}
		framesSinceCheck++;
		if (framesSinceCheck < frequency)
		{
			return;
		}
		framesSinceCheck = 0;
		// Terrain groups measure from a point 1000 units along both world x and z from their
		// position.
		float distance = Vector3.Distance(base.transform.position + (isTerrain ? ((Vector3.forward * 1000f) + (Vector3.right * 1000f)) : Vector3.zero), Player.localplayer.transform.position);
		// Nothing changes while the band stays the same; under 2500 units is close, under 5000
		// mid, otherwise far.
		if (distance < midRange)
		{
			if (currentDist != 0)
			{
				for (int i = 0; i < close.Count; i++)
				{
					close[i].SetActive(value: true);
				}
				currentDist = CurrentDist.Close;
			}
		}
		else if (distance < farRange)
		{
			if (currentDist != CurrentDist.Mid)
			{
				// Hiding all close props first and then showing the band's list leaves only that
				// band visible.
				for (int j = 0; j < close.Count; j++)
				{
					close[j].SetActive(value: false);
				}
				for (int k = 0; k < mid.Count; k++)
				{
					mid[k].SetActive(value: true);
				}
				currentDist = CurrentDist.Mid;
			}
		}
		else if (currentDist != CurrentDist.Far)
		{
			for (int l = 0; l < close.Count; l++)
			{
				close[l].SetActive(value: false);
			}
			for (int m = 0; m < far.Count; m++)
			{
				far[m].SetActive(value: true);
			}
			currentDist = CurrentDist.Far;
		}
	}
}
