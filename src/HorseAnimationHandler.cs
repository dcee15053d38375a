/*
 * Every frame, copies the Horse's physical state into its Animator: forward and side speed in the
 * horse's own space, drift direction and level, grounding, eating and boost time. Joystick
 * parameters are set only while seat 0 has a driver, from that player's input, and keep their last
 * values once the seat empties. Drift time and direction are also mirrored into public fields.
 */
using Photon.Pun;
using UnityEngine;

public class HorseAnimationHandler : MonoBehaviour
{
	private void Start()
	{
		this.horse = base.GetComponent<Horse>();
	}

	private void Update()
	{
		this.SetValues();
		this.UseValues();
	}

	private void SetValues()
	{
		Player player = null;
		if (this.horse.seats[0].occupant)
		{
			player = this.horse.seats[0].occupant;
		}
		// A horse moving at 10 along its own forward gives Speed 10 and side 0; backing up gives a
		// negative Speed.
		Vector3 localVelocity = this.horse.transform.InverseTransformDirection(this.horse.rig.velocity);
		this.localVelocityForward = localVelocity.z;
		this.localVelocitySide = localVelocity.x;
		this.driftingTime = this.horse.sinceDrift;
		// driftingTime is 0 outside a drift, since sinceDrift keeps counting after a drift ends.
		if (this.horse.drift == 0)
		{
			this.driftingTime = 0f;
		}
		if (this.horse.drift == 1)
		{
			this.rightDrift = true;
		}
		else
		{
			this.rightDrift = false;
		}
		if (this.horse.drift == -1)
		{
			this.leftDrift = true;
		}
		else
		{
			this.leftDrift = false;
		}
		this.anim.SetBool("DriftR", this.rightDrift);
		this.anim.SetBool("DriftL", this.leftDrift);
		this.anim.SetFloat("Speed", this.localVelocityForward);
		this.anim.SetFloat("Local Velocity Side", this.localVelocitySide);
		this.anim.SetBool("Is Grounded", this.horse.isGrounded);
		this.anim.SetBool("Eat", this.horse.isEating);
		this.anim.SetFloat("Boost Time", this.horse.speedBoost);
		this.anim.SetInteger("Drift Level", this.horse.driftLevel);
		if (!player)
		{
			return;
		}
		// The damped versions ease toward the input over about 0.25 seconds, while the Raw ones
		// jump at once.
		this.anim.SetFloat("Joystick X", player.refs.input.movementInput.x, 0.25f, Time.deltaTime);
		this.anim.SetFloat("Joystick Y", player.refs.input.movementInput.y, 0.25f, Time.deltaTime);
		this.anim.SetFloat("Joystick X Raw", player.refs.input.movementInput.x);
		this.anim.SetFloat("Joystick Y Raw", player.refs.input.movementInput.y);
	}

	private void UseValues()
	{
	}

	public bool leftDrift;

	public bool rightDrift;

	public float driftingTime;

	public float localVelocitySide;

	public float localVelocityForward;

	private Horse horse;

	/// <summary>
	/// Assigned in the inspector, not looked up in Start.
	/// </summary>
	public Animator anim;
}
