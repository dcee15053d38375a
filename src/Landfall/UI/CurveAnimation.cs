using UnityEngine;

namespace Landfall.UI;

/// <summary>
/// Scales this object from its rest scale up to inScale along curve while played in, and back
/// while played out. Runs on unscaled time, so it also animates while the game is paused.
/// </summary>
public class CurveAnimation : MonoBehaviour
{
	public AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	public float inScale = 1.1f;

	public float duration = 0.15f;

	private Vector3 restScale;

	private float time;

	private float direction;

	private void Awake()
	{
		restScale = transform.localScale;
	}

	public void PlayIn()
	{
		direction = 1f;
	}

	public void PlayOut()
	{
		direction = -1f;
	}

	private void Update()
	{
		time = Mathf.Clamp01(time + direction * Time.unscaledDeltaTime / duration);
		transform.localScale = restScale * Mathf.LerpUnclamped(1f, inScale, curve.Evaluate(time));
	}
}
