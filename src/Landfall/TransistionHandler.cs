/*
 * Runs a full-screen fade overlay through static calls on a single instance that survives scene
 * loads. FadeIn and FadeOut stop the coroutine tracked in currentCorutine, drive the canvas
 * group's alpha along a curve on unscaled time, then run an optional callback. ShowDeathScreen
 * fades in, then fades a quote text in and out on its own coroutine before its callback. Input is
 * blocked from the start of any fade until a fade-out completes.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Landfall;

public class TransistionHandler : MonoBehaviour
{
	public AnimationCurve fadeInCure;

	public AnimationCurve fadeOutCure;

	public CanvasGroup canvasGroup;

	public TextMeshProUGUI quouteText;

	private static TransistionHandler _instance;

	private Coroutine currentCorutine;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// The first instance registered is kept; any later copy destroys its own object.
		if (_instance != null && _instance != this)
		{
			Debug.Log("Removing new TransistionHandler, there already is one");
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			_instance = this;
		}
	}

	public static void FadeIn(Action onComplete = null, string text = null)
	{
		// Stopping the running fade keeps two coroutines from driving the alpha at once, and its
		// onComplete is then never called.
		StopCurrentCorutine();
		_instance.currentCorutine = _instance.StartCoroutine(_instance.FadeInCorutine(onComplete, text));
	}

	public static void FadeOut(Action onComplete = null)
	{
		StopCurrentCorutine();
		_instance.currentCorutine = _instance.StartCoroutine(_instance.FadeOutCorutine(onComplete));
	}

	private static void StopCurrentCorutine()
	{
		if (_instance.currentCorutine != null)
		{
			_instance.StopCoroutine(_instance.currentCorutine);
		}
	}

	private IEnumerator FadeInCorutine(Action onComplete, string text = null)
	{
		canvasGroup.blocksRaycasts = true;
		bool hasText = !string.IsNullOrEmpty(text);
		quouteText.enabled = hasText;
		if (hasText)
		{
			quouteText.text = text;
			// A death screen before may have left the text faded out.
			quouteText.alpha = 1f;
		}
		float fadeInLength = 0.3f;
		float t = 0f;
		while (t < fadeInLength)
		{
			// Unscaled time keeps fades running while Time.timeScale is zero; with 0.16 s frames,
			// t goes 0.16, 0.32, so the last sample passes 1 and the alpha is set exactly after
			// the loop.
			t += Time.unscaledDeltaTime;
			float time = t / fadeInLength;
			float alpha = fadeInCure.Evaluate(time);
			canvasGroup.alpha = alpha;
			yield return null;
		}
		canvasGroup.alpha = 1f;
		currentCorutine = null;
		onComplete?.Invoke();
	}

	private IEnumerator FadeOutCorutine(Action onComplete)
	{
		canvasGroup.blocksRaycasts = true;
		float length = 0.45f;
		float t = 0f;
		while (t < length)
		{
			t += Time.unscaledDeltaTime;
			float time = t / length;
			float alpha = fadeOutCure.Evaluate(time);
			canvasGroup.alpha = alpha;
			yield return null;
		}
		canvasGroup.alpha = 0f;
		// Raycasts are released only when a fade-out finishes; a fade-in leaves them blocked.
		canvasGroup.blocksRaycasts = false;
		currentCorutine = null;
		onComplete?.Invoke();
	}

	public static void ShowDeathScreen(Action onComplete, string text)
	{
		FadeIn(delegate
		{
			// Not stored in currentCorutine, so a later FadeIn or FadeOut does not stop this
			// sequence.
			_instance.StartCoroutine(_instance.ShowDeathScreenCorutine(onComplete, text));
		});
	}

	private IEnumerator ShowDeathScreenCorutine(Action onComplete, string text)
	{
		// After the screen is covered: 1 s wait, 0.4 s text fade-in, 3 s hold, 0.4 s fade-out,
		// about 4.8 s in total.
		yield return new WaitForSecondsRealtime(1f);
		quouteText.text = text;
		quouteText.enabled = true;
		float length = 0.4f;
		float t = 0f;
		while (t < length)
		{
			t += Time.unscaledDeltaTime;
			float time = t / length;
			float alpha = fadeInCure.Evaluate(time);
			quouteText.alpha = alpha;
			yield return null;
		}
		quouteText.alpha = 1f;
		yield return new WaitForSecondsRealtime(3f);
		t = 0f;
		while (t < length)
		{
			t += Time.unscaledDeltaTime;
			float time = t / length;
			float alpha = fadeOutCure.Evaluate(time);
			quouteText.alpha = alpha;
			yield return null;
		}
		quouteText.alpha = 0f;
		quouteText.enabled = false;
		onComplete?.Invoke();
	}
}
