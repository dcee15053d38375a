/*
 * Shows short on-screen texts chosen by profile key. PlaySplash finds the first profile whose key
 * matches, ignoring case. It stops any splash already showing and displays one of that profile's
 * texts in its color for textTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[Serializable]
public class TextSplashProfile {
	public string profileKey;

	public Color textColor;

	public float textTime;

	public List<string> texts = new List<string>();

	private float lastAsk = float.MinValue;

	private int id;

	internal int GetID() {
		// Cycles through texts in order, starting over at 0 when more than one second has passed
		// since the last call. With three texts, quick calls give 0, 1, 2, 0, and texts must hold
		// at least one entry.
		if (Time.time > lastAsk + 1f) {
			id = 0;
		}
		lastAsk = Time.time;
		int returnI = id;
		id++;
		if (id >= texts.Count) {
			id = 0;
		}
		return returnI;
	}
}

public class TextSplash : MonoBehaviour {
	private TextMeshProUGUI text;

	public List<TextSplashProfile> splashes = new List<TextSplashProfile>();

	public static TextSplash instance;

	private void Start() {
		instance = this;
		text = GetComponentInChildren<TextMeshProUGUI>();
	}

	public void PlaySplash(string splashKey) {
		for (int i = 0; i < splashes.Count; i++) {
			if (splashKey.ToUpper() == splashes[i].profileKey.ToUpper()) {
				// Stopping the earlier coroutine keeps its pending hide from cutting the new text
				// short.
				StopAllCoroutines();
				StartCoroutine(DisplaySplash(splashes[i]));
				break;
			}
		}
	}

	private IEnumerator DisplaySplash(TextSplashProfile splash) {
		text.enabled = true;
		text.color = splash.textColor;
		text.text = splash.texts[splash.GetID()];
		yield return new WaitForSeconds(splash.textTime);
		text.enabled = false;
	}
}
