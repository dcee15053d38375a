/*
 * Drives the player's rigidbody: acceleration from input, extra gravity, drag and a ray-based
 * hover spring run in FixedUpdate, while Update turns local jump and crouch presses into RPCs.
 * Grounding comes from both collisions and the downward rays, each passing through Collide, which
 * rejects steep or self contacts and reports ground to player data. Jumps go through TryToJump's
 * cooldown and jump-count checks before RPCA_Jump runs on every client. Nothing is simulated while
 * seated.
 */
using System;
using System.Collections;
using Landfall.Network;
using Photon.Pun;
using UnityEngine;

public class Pl_Movement : MonoBehaviour
{
	private Player player;

	public float jumpForce;

	public AnimationCurve standCurve;

	public float standForce;

	public float standYDrag;

	private Rigidbody rig;

	private Pl_Input input;

	private LayerMask mask;

	[HideInInspector]
	public float rot;

	public Transform[] rays;

	public Action landAction;

	public Action jumpAction;

	private void Start()
	{
		this.mask = LayerMask.GetMask(new string[] { "Map", "Terrain" });
		this.rot = base.transform.eulerAngles.y;
		this.rig = base.GetComponent<Rigidbody>();
		this.input = base.GetComponent<Pl_Input>();
		this.player = base.GetComponent<Player>();
	}

	private void FixedUpdate()
	{
		if (this.player.data.currentSeat != null)
		{
			return;
		}
		float airControlM = 1f;
		if (!this.player.data.isGrounded)
		{
			airControlM = this.airControl;
		}
		// currentSlow 0 gives full speed, 1 gives 0.55, and 2 or more gives 0.1.
		this.movementSpeedM = Mathf.Lerp(1f, 0.1f, Mathf.InverseLerp(0f, 2f, this.player.data.currentSlow));
		if (this.player.data.isChanneling || this.player.data.beingChannelled)
		{
			this.movementSpeedM *= 0.1f;
		}
		if (this.player.data.isCrouching)
		{
			this.movementSpeedM *= 0.5f;
		}
		Vector3 moveDirection = this.input.GroundedMovementDirection();
		// Uphill input lowers speed: direction y of 0.4 gives 1 - 0.2 = 0.8; downhill y is clamped
		// to 0, giving 1.
		this.slopeM = 1f - Mathf.Clamp(moveDirection.y * 0.5f, -0f, 1f);
		this.movementSpeedM *= this.slopeM;
		this.rig.AddForce(moveDirection * this.player.stats.Speed.GetValue() * this.movementSpeedM * airControlM, ForceMode.Acceleration);
		if (this.player.data.playerActive)
		{
			// Extra gravity grows with time in the air, capped at 4 s: with gravity 10 that is
			// 10*4*0.02 = 0.8 per step.
			this.rig.AddForce(Vector3.down * this.gravity * Mathf.Clamp(this.player.data.sinceGroundedOrJumped, 0f, 4f) * 0.02f, ForceMode.Acceleration);
		}
		// Velocity loses drag's fraction each physics step, less while airborne because
		// airControlM is below 1.
		this.rig.velocity -= this.drag * this.rig.velocity * airControlM;
		this.Stand();
	}

	private void Stand()
	{
		RaycastHit closestHit = default(RaycastHit);
		RaycastHit hit = default(RaycastHit);
		// The nearest hit among all foot rays is kept as the standing surface.
		for (int i = 0; i < this.rays.Length; i++)
		{
			Physics.Raycast(new Ray(this.rays[i].position, Vector3.down), out hit, this.rayL, this.mask);
			if (hit.transform && (closestHit.transform == null || hit.distance < closestHit.distance))
			{
				closestHit = hit;
			}
		}
		// The 0.1 s after a jump are skipped so the spring does not cancel the jump's upward push.
		if (closestHit.transform && this.player.data.sinceJump > 0.1f)
		{
			// Surfaces steeper than 60 degrees are not stood on.
			if (Vector3.Angle(Vector3.up, closestHit.normal) > 60f)
			{
				return;
			}
			this.Collide(new ColData(closestHit.point, closestHit.normal, closestHit.transform));
			float yVelocity = this.rig.velocity.y;
			// standCurve, sampled at the hit distance, sets both how much vertical velocity is
			// damped and how strong the upward spring force is.
			yVelocity *= Mathf.Lerp(1f, this.standYDrag, this.standCurve.Evaluate(closestHit.distance));
			this.rig.velocity = new Vector3(this.rig.velocity.x, yVelocity, this.rig.velocity.z);
			this.rig.AddForce(Vector3.up * this.standCurve.Evaluate(closestHit.distance) * this.standForce, ForceMode.Acceleration);
		}
	}

	private void Update()
	{
		if (this.player.IsLocalPlayer())
		{
			if (this.input.jumpWasPressed)
			{
				this.TryToJump();
			}
			if (this.input.crouchWasPressed)
			{
				// Returning here skips the release check for the frame the crouch was pressed.
				this.Crouch(true);
				return;
			}
			if (!this.input.crouchIsPressed && this.player.data.isCrouching)
			{
				this.Crouch(false);
			}
		}
	}

	/// <summary>
	/// Waits the given seconds plus one frame, then attempts a jump under the usual checks.
	/// </summary>
	private IEnumerator TryToJumpAfter(float sec)
	{
		yield return new WaitForSeconds(sec);
		yield return 1;
		this.TryToJump();
	}

	private void OnCollisionEnter(Collision collision)
	{
		this.Collide(ColData.GetDataFromCol(collision));
	}

	private void OnCollisionStay(Collision collision)
	{
		this.Collide(ColData.GetDataFromCol(collision));
	}

	public void Collide(ColData collision)
	{
		if (!this.player || this.player.data == null)
		{
			return;
		}
		if (this.player.data.currentSeat != null)
		{
			return;
		}
		// Colliders on the player's own body never count as ground; a contact with no transform
		// (leaving a seat) does.
		if (collision.transf && collision.transf.root == base.transform.root)
		{
			return;
		}
		if (Vector3.Angle(Vector3.up, collision.normal) > 60f)
		{
			return;
		}
		// Air time is clamped to 2 s, so the landing shake is at most 6 units.
		float airTime = Mathf.Clamp(this.player.data.sinceGroundedOrJumped, 0f, 2f);
		if (this.player.IsLocalPlayer() && airTime > 0.2f)
		{
			Gamefeel.instance.AddPositonShake(Vector3.down * 3f * airTime);
		}
		// landAction fires only after falls longer than half a second.
		if (airTime > 0.5f)
		{
			this.landAction?.Invoke();
		}
		this.player.data.SetGround(collision);
	}

	private void TryToJump()
	{
		// A 0.3 s cooldown between jumps.
		if (this.player.data.sinceJump <= 0.3f)
		{
			return;
		}
		if (this.player.data.jumpsUsed >= this.player.data.jumps)
		{
			return;
		}
		this.player.data.jumpsUsed++;
		// Sent to all clients, each of which runs RPCA_Jump.
		LandfallRPC.RPC(this.player.refs.view, "RPCA_Jump", RpcTarget.All, LandfallRPC.RPCRange.Close);
	}

	private void Crouch(bool crouch)
	{
		LandfallRPC.RPC(this.player.refs.view, "RPCA_Crouch", RpcTarget.All, LandfallRPC.RPCRange.Close, crouch);
	}

	[PunRPC]
	public void RPCA_Jump()
	{
		this.player.refs.animationHandler.AnimJump();
		this.player.data.Jumped();
		base.StartCoroutine(this.DelayJump());
		this.jumpAction?.Invoke();
	}

	[PunRPC]
	public void RPCA_Crouch(bool crouch)
	{
		this.player.data.isCrouching = crouch;
	}

	private IEnumerator DelayJump()
	{
		// Vertical velocity is zeroed first so a jump reaches the same height whether rising or
		// falling.
		this.rig.velocity = new Vector3(this.rig.velocity.x, 0f, this.rig.velocity.z);
		// Jump strength scales with movementSpeedM, so crouching or slowing weakens it.
		this.rig.AddForce(Vector2.up * this.movementSpeedM * this.jumpForce, ForceMode.VelocityChange);
		this.player.data.Jumped();
		this.player.data.sinceGroundedOrJumped = 0f;
		yield return null;
	}

	public float gravity = 10f;

	public float drag = 0.1f;

	public float airControl = 0.3f;

	/// <summary>
	/// Length of each foot ray; hits beyond it are ignored.
	/// </summary>
	public float rayL = 2f;

	private float movementSpeedM = 1f;

	private float slopeM = 1f;
}
