/*
 * Rocks this transform's local rotation through three curves on a looping phase, and scales the
 * sway by the local player's speed so it fades out when standing still.
 */
using UnityEngine;

public class Headbob : MonoBehaviour
{
	public float rate = 0.3f;

	public float speedM = 0.3f;

	public AnimationCurve bombCurveUp;

	public float up;

	public AnimationCurve bombCurveSide;

	public float side;

	public AnimationCurve bombCurveRot;

	public float rot;

	private float amount;

	private float phase;

	private void Start()
	{
	}

	private void Update()
	{
		if (!Player.localplayer)
		{
			return;
		}
		// The phase runs from 0 to 1 every rate seconds; with rate 0.3 a cycle takes 0.3 s.
		this.phase += Time.deltaTime / this.rate;
		// Reset to zero instead of wrapping, so any overshoot past 1 is dropped.
		if (this.phase > 1f)
		{
			this.phase = 0f;
		}
		Vector3 bob = Vector3.zero;
		bob.x = this.bombCurveUp.Evaluate(this.phase) * this.up;
		bob.y = this.bombCurveSide.Evaluate(this.phase) * this.side;
		bob.z = this.bombCurveRot.Evaluate(this.phase) * this.rot;
		// With speedM 0.3, a speed of 1.5 gives amount 0.45, and full sway comes at about 3.33
		// units per second.
		this.amount = Mathf.Clamp(Player.localplayer.refs.rig.velocity.magnitude * this.speedM, 0f, 1f);
		base.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, bob, this.amount);
	}
}
