/*
 * Drives a rideable horse as a rigidbody that hovers on raycast springs. Seat 0 is the driver:
 * only a local driver's client sets localControl, sends drift changes and collects nearby pickups.
 * Seating goes through Interact, a request to the master client, then RPCA_EnterSeat on every
 * client. Each FixedUpdate clears stale seats and applies gravity. For each grounded ray it then
 * adds lift, drag, leveling and steering torque, and a drive force scaled by road texture, drift
 * and boost. RPCA_ChangeDrift keeps drift in step across clients and turns a finished drift into a
 * boost.
 */
using System;
using System.Collections.Generic;
using Landfall.Network;
using Photon.Pun;
using UnityEngine;

public class Horse : MonoBehaviour, IInteractible
{
	private void Start()
	{
		this.view = base.GetComponent<PhotonView>();
		this.rig = base.GetComponent<Rigidbody>();
		// Ground rays hit only the Terrain and Map layers.
		this.mask = LayerMask.GetMask(new string[]
		{
			"Terrain",
			"Map"
		});
		// seatID equals the list index, which OtherSeat and the seat RPCs rely on.
		for (int i = 0; i < this.seats.Count; i++)
		{
			this.seats[i].horse = this;
			this.seats[i].seatID = i;
		}
		this.anim = base.GetComponentInChildren<Animator>();
		this.lookDirection = base.transform.forward;
		this.startPos = base.transform.position;
	}

	/// <summary>
	/// Shows drift particles by stage: from 0.5 to 2 seconds into a drift the first system plays,
	/// after 2 seconds the second, and otherwise both stop. Each sits 1.5 units to the side
	/// opposite the drift and points that way, so a drift of 1 puts them at local x -1.5.
	/// </summary>
	private void Parts()
	{
		if (this.drift != 0 && this.sinceDrift > 0.5f)
		{
			if (this.sinceDrift <= 2f)
			{
				this.driftPart1.transform.rotation = Quaternion.LookRotation(base.transform.right * -(float)this.drift);
				this.driftPart1.transform.localPosition = new Vector3(1.5f * -(float)this.drift, 0f, -0.5f);
				if (!this.driftPart1.isPlaying)
				{
					this.driftPart1.Play();
				}
				if (this.driftPart2.isPlaying)
				{
					this.driftPart2.Stop();
					return;
				}
			}
			else
			{
				this.driftPart2.transform.rotation = Quaternion.LookRotation(base.transform.right * -(float)this.drift);
				this.driftPart2.transform.localPosition = new Vector3(1.5f * -(float)this.drift, 0f, -0.5f);
				if (this.driftPart1.isPlaying)
				{
					this.driftPart1.Stop();
				}
				if (!this.driftPart2.isPlaying)
				{
					this.driftPart2.Play();
					return;
				}
			}
		}
		else
		{
			if (this.driftPart1.isPlaying)
			{
				this.driftPart1.Stop();
			}
			if (this.driftPart2.isPlaying)
			{
				this.driftPart2.Stop();
			}
		}
	}

	/// <summary>
	/// True when any seat has an occupant.
	/// </summary>
	internal bool Occupied()
	{
		for (int i = 0; i < this.seats.Count; i++)
		{
			if (this.seats[i].occupant)
			{
				return true;
			}
		}
		return false;
	}

	internal Vector3 GetHeadPos()
	{
		return this.horseHead.position;
	}

	private void FixedUpdate()
	{
		for (int i = 0; i < this.seats.Count; i++)
		{
			// A seat is freed once its player's currentSeat is null, so seat state follows the
			// rider's own state.
			if (this.seats[i].occupant && this.seats[i].occupant.data.currentSeat == null)
			{
				this.seats[i].occupant = null;
			}
		}
		// Only the local driver's client collects pickups. When seat 1 is filled, each non-weapon
		// pickup within 5 units goes to the passenger half the time; otherwise it goes to the
		// driver.
		if (this.seats[0].occupant != null && this.seats[0].occupant.IsLocalPlayer())
		{
			Collider[] colliders = Physics.OverlapSphere(base.transform.position, 5f);
			for (int i = 0; i < colliders.Length; i++)
			{
				Pickup pickup = colliders[i].transform.GetComponentInParent<Pickup>();
				if (pickup && pickup.itemType != Pickup.ItemType.Weapon)
				{
					if (this.seats[1].occupant && UnityEngine.Random.value < 0.5f)
					{
						pickup.Interact(this.seats[1].occupant);
					}
					else
					{
						pickup.Interact(this.seats[0].occupant);
					}
				}
			}
		}
		// Reset every step and set again only for a local driver; with no driver, velocities lose
		// 1% per step and input is cleared.
		this.localControl = false;
		this.rig.AddForce(Vector3.down * this.gravity, ForceMode.Acceleration);
		if (!this.seats[0].occupant)
		{
			this.rig.velocity *= 0.99f;
			this.rig.angularVelocity *= 0.99f;
			this.movementInput = Vector2.zero;
		}
		else if (this.seats[0].occupant.IsLocalPlayer())
		{
			this.localControl = true;
		}
		if (this.drift == 0)
		{
			// Steering turns lookDirection by movementInput.x * 1.5 degrees per step, so full
			// input at 50 physics steps per second turns 75 degrees a second.
			this.lookDirection = Quaternion.Euler(0f, this.movementInput.x * 1.5f, 0f) * this.lookDirection;
		}
		else
		{
			// While drifting, the aim follows the body's flattened forward instead of the stick.
			this.lookDirection = base.transform.forward;
			this.lookDirection.y = 0f;
			this.lookDirection = this.lookDirection.normalized;
		}
		this.Parts();
		// driftLevel is 0 with no drift, 1 for the first 2 seconds of a drift, and 2 after that.
		if (this.drift != 0)
		{
			if (this.sinceDrift > 2f)
			{
				this.driftLevel = 2;
			}
			else
			{
				this.driftLevel = 1;
			}
		}
		else
		{
			this.driftLevel = 0;
		}
		int rayCount = this.rayTrans.Length;
		// Forces are shared evenly across rays: with 4 rays, each grounded ray adds a quarter.
		float rayWeight = 1f / rayCount;
		// speedBoost counts down in seconds, and the speed-line effects stop once it runs out.
		this.speedBoost -= Time.deltaTime;
		if (this.speedBoost < 0f && this.lines.isPlaying)
		{
			this.lines.Stop();
			this.rings.Stop();
		}
		Vector3 moveDirection = this.lookDirection;
		if (this.drift != 0)
		{
			// While drifting, the horse drives forward plus a sideways push toward the drift. With
			// drift 1, full right input gives right * 0.2 and full left gives right * 0.04, so
			// steering into the drift tightens it.
			moveDirection = base.transform.forward + base.transform.right * (1.5f + this.movementInput.x * this.drift) * 0.08f * this.drift;
			moveDirection = moveDirection.normalized;
		}
		this.isGrounded = false;
		this.isEating = false;
		for (int i = 0; i < rayCount; i++)
		{
			Transform rayOrigin = this.rayTrans[i];
			RaycastHit hit = default(RaycastHit);
			Physics.Raycast(new Ray(rayOrigin.position, Vector3.down), out hit, this.rayLength, this.mask);
			// hit stays default on a miss, so hit.transform is null and that ray adds nothing.
			if (hit.transform)
			{
				this.isGrounded = true;
				// standCurve maps ground distance to lift strength, acting as a spring.
				float standAmount = this.standCurve.Evaluate(hit.distance) * this.standForce;
				this.rig.AddForceAtPosition(Vector3.up * rayWeight * standAmount, rayOrigin.position, ForceMode.Acceleration);
				// Drag is applied once per grounded ray, so it compounds with each ray that
				// touches ground.
				this.rig.velocity *= this.drag;
				this.rig.angularVelocity *= this.angularDrag;
				// The torque axis turns up toward the ground normal and is scaled by the angle in
				// degrees.
				Vector3 uprightTorque = Vector3.Cross(base.transform.up, hit.normal).normalized * Vector3.Angle(base.transform.up, hit.normal);
				// The double cross product flattens moveDirection onto the ground plane, giving
				// the direction of the drive force.
				Vector3 groundForward = Vector3.Cross(Vector3.Cross(hit.normal, moveDirection), hit.normal);
				Vector3 forwardTorque = Vector3.Cross(base.transform.forward, groundForward).normalized * Vector3.Angle(base.transform.forward, groundForward);
				this.rig.AddTorque(forwardTorque * rayWeight * this.forwardRot, ForceMode.Acceleration);
				this.rig.AddTorque(uprightTorque * rayWeight * this.upHelp, ForceMode.Acceleration);
				// The road amount is the green of the terrain's first alphamap, tripled and
				// clamped. Green 0.1 gives 0.3, which is off road; green 0.2 gives 0.6, which is
				// on road and is recorded as the last road position. Anything above 0.5 counts as
				// full road.
				float roadAmount = Mathf.Clamp01(this.GetRoadMultiplier(hit.point, hit.transform) * 3f);
				if (roadAmount > 0.6f)
				{
					this.lastRoadPos = base.transform.position;
				}
				if (roadAmount > 0.5f)
				{
					roadAmount = 1f;
				}
				// Off road, the horse slows 0.5% per ray, trembles in proportion to speed up to
				// 20, and sets isEating for the animator.
				if (roadAmount < 0.5f)
				{
					Debug.DrawLine(base.transform.position, this.lastRoadPos, Color.red);
					Gamefeel.instance.AddTremble(0.2f * (Mathf.Clamp(this.rig.velocity.magnitude, 0f, 20f) / 20f), 0.3f, base.transform.position, 15f);
					this.rig.velocity *= 0.995f;
					this.isEating = true;
				}
				float driftMultiplier = 1f;
				if (this.drift != 0)
				{
					// Drift raises speed from 1x at 0.5 seconds to 1.7x at 2.5 seconds; Lerp
					// clamps outside that range.
					driftMultiplier = Mathf.Lerp(1f, 1.7f, (this.sinceDrift - 0.5f) * 0.5f);
				}
				float boostMultiplier = 1f;
				// Boost works only on road, quadrupling the drive force while adding an extra drag
				// step.
				if (this.speedBoost > 0f && roadAmount > 0.5f)
				{
					boostMultiplier = 4f;
					this.rig.velocity *= this.drag;
				}
				float speedMultiplier = driftMultiplier * boostMultiplier;
				// Off road, the drive is scaled by no less than half: roadAmount 0.3 gives 0.5.
				speedMultiplier *= Mathf.Clamp(roadAmount, 0.5f, 1f);
				this.rig.AddForce(groundForward * speedMultiplier * this.speed * this.movementInput.y * rayWeight, ForceMode.Acceleration);
				Vector3 forwardVelocity = Vector3.Project(this.rig.velocity, base.transform.forward);
				Vector3 sideVelocity = this.rig.velocity - forwardVelocity;
				// Sideways speed is damped by sideDrag normally and by sideDragDrift while
				// drifting.
				if (this.drift == 0)
				{
					sideVelocity *= this.sideDrag;
				}
				else
				{
					sideVelocity *= this.sideDragDrift;
				}
				this.rig.velocity = forwardVelocity + sideVelocity;
				// Velocity then turns toward groundForward by at most velRot radians per ray,
				// keeping its speed.
				this.rig.velocity = Vector3.RotateTowards(this.rig.velocity, groundForward * this.rig.velocity.magnitude, this.velRot, this.velRot);
			}
		}
		// Drift input is read only by the local driver, and not within 0.5 seconds of the last
		// change. Holding Space with steering past 0.5 either way at speeds above 30 starts a
		// drift that way; releasing Space ends it.
		if (this.localControl && this.sinceDrift > 0.5f)
		{
			if (Input.GetKey(KeyCode.Space))
			{
				if (this.movementInput.x > 0.5f && this.rig.velocity.magnitude > 30f && this.drift != 1 && this.drift == 0)
				{
					LandfallRPC.RPC(this.view, "RPCA_ChangeDrift", RpcTarget.All, LandfallRPC.RPCRange.Close, 1);
				}
				else if (this.movementInput.x < -0.5f && this.rig.velocity.magnitude > 30f && this.drift != -1 && this.drift == 0)
				{
					LandfallRPC.RPC(this.view, "RPCA_ChangeDrift", RpcTarget.All, LandfallRPC.RPCRange.Close, -1);
				}
			}
			else if (this.drift != 0)
			{
				LandfallRPC.RPC(this.view, "RPCA_ChangeDrift", RpcTarget.All, LandfallRPC.RPCRange.Close, 0);
			}
		}
		this.sinceDrift += Time.deltaTime;
	}

	/// <summary>
	/// Assumes two seats: seat 0 maps to 1, and any other seat maps to 0.
	/// </summary>
	internal Horse.Seat OtherSeat(Horse.Seat currentSeat)
	{
		if (currentSeat.seatID == 0)
		{
			return this.seats[1];
		}
		return this.seats[0];
	}

	/// <summary>
	/// Hits on anything but a Terrain count as full road. The point is made terrain-relative and
	/// scaled to alphamap pixels using the x size for both axes: on a 1000-wide terrain with
	/// resolution 512, 250 units in gives pixel 128.
	/// </summary>
	private float GetRoadMultiplier(Vector3 point, Transform target)
	{
		if (!target)
		{
			return 1f;
		}
		Terrain terrain = target.GetComponent<Terrain>();
		if (!terrain)
		{
			return 1f;
		}
		point -= target.transform.position;
		point /= terrain.terrainData.size.x;
		point *= terrain.terrainData.alphamapResolution;
		return terrain.terrainData.alphamapTextures[0].GetPixel((int)point.x, (int)point.z).g;
	}

	[PunRPC]
	private void RPCA_ChangeDrift(int setDrift)
	{
		// Leaving a drift converts its length into boost: speedBoost is half the drift time,
		// capped at 1. A drift of 2 seconds or more gives the big effects and 1 second of boost;
		// 1.2 seconds gives 0.6, halved to 0.3 seconds with the small effects.
		if (this.drift != 0)
		{
			this.speedBoost = Mathf.Clamp(this.sinceDrift * 0.5f, 0f, 1f);
			Gamefeel.instance.AddTremble(0.4f * this.speedBoost, this.speedBoost, base.transform.position, 15f);
			if (this.speedBoost >= 1f)
			{
				this.lines.Play();
				this.rings.Play();
				this.burst.Play();
			}
			else
			{
				this.speedBoost *= 0.5f;
				this.smallBurst.Play();
				this.smallLines.Play();
			}
		}
		else
		{
			// Starting a drift gives only a small tremble.
			Gamefeel.instance.AddTremble(0.2f, 0.15f, base.transform.position, 15f);
		}
		this.drift = setDrift;
		this.sinceDrift = 0f;
	}

	public void Interact(Player interactor)
	{
		// Ignores repeat presses within 0.5 seconds of the last request; requestT starts at
		// float.MinValue so the first press passes.
		if (this.requestT + 0.5f > Time.time)
		{
			return;
		}
		// A player bound to a different horse cannot mount this one.
		if (interactor.data.belovedHorse != null && interactor.data.belovedHorse != this)
		{
			TextSplash.instance.PlaySplash("NotMyHorse");
			return;
		}
		for (int i = 0; i < this.seats.Count; i++)
		{
			// Picks the first free seat, skipping the driver's seat for ghosts, and asks the
			// master client for it.
			if ((!interactor.data.isGhost || i != 0) && this.seats[i].occupant == null)
			{
				this.requestT = Time.time;
				this.view.RPC("RPCA_RequestHorse", RpcTarget.MasterClient, interactor.refs.view.ViewID, i);
				return;
			}
		}
		NotificationHandler.instance.PlayNotification("Horse is full", 1f);
	}

	public void RPCP_RequestDenied()
	{
	}

	[PunRPC]
	public void RPCA_RequestHorse(int requesterID, int seatID)
	{
		// Runs on the master client, which re-checks the seat because another request may have
		// filled it.
		if (seatID < 0 || seatID >= this.seats.Count)
		{
			return;
		}
		if (this.seats[seatID].occupant == null)
		{
			this.view.RPC("RPCA_EnterSeat", RpcTarget.All, requesterID, seatID);
			return;
		}
		// If the wanted seat was taken meanwhile, the other seat is tried, but never the driver's
		// seat for a ghost; if none is left the request is dropped silently.
		Horse.Seat seat = this.OtherSeat(this.seats[seatID]);
		PhotonView requester = PhotonNetwork.GetPhotonView(requesterID);
		if (seat.occupant == null && (seat.seatID != 0 || (requester != null && !requester.GetComponent<Player>().data.isGhost)))
		{
			this.view.RPC("RPCA_EnterSeat", RpcTarget.All, requesterID, seat.seatID);
		}
	}

	[PunRPC]
	public void RPCA_EnterSeat(int playerID, int seatID)
	{
		// On every client this fills the seat, then passes the horse ID and seat to the player's
		// riding component; a missing view or player ends it early.
		if (seatID < 0 || seatID >= this.seats.Count)
		{
			return;
		}
		PhotonView playerView = PhotonNetwork.GetPhotonView(playerID);
		if (playerView == null)
		{
			return;
		}
		Player player = playerView.GetComponent<Player>();
		if (player == null)
		{
			return;
		}
		this.seats[seatID].occupant = player;
		player.refs.riding.RPCA_EnterSeat(this.view.ViewID, seatID);
	}

	public bool localControl;

	internal Rigidbody rig;

	internal PhotonView view;

	private LayerMask mask;

	public Vector2 movementInput;

	public Vector3 lookDirection;

	public float speed;

	public float gravity;

	public float drag;

	public float sideDrag;

	public float sideDragDrift;

	public float velRot;

	public float angularDrag;

	public float upHelp;

	public float forwardRot;

	public Transform[] rayTrans;

	public float rayLength = 2f;

	public float standForce;

	public AnimationCurve standCurve;

	public bool isGrounded;

	public ParticleSystem driftPart1;

	public ParticleSystem driftPart2;

	public ParticleSystem lines;

	public ParticleSystem rings;

	public ParticleSystem burst;

	public ParticleSystem smallBurst;

	public ParticleSystem smallLines;

	public Transform horseHead;

	private float currentLean;

	private Animator anim;

	private Vector3 startPos;

	public int driftLevel;

	/// <summary>
	/// Time of the last seat request, used by Interact's 0.5 second limit.
	/// </summary>
	private float requestT = float.MinValue;

	public bool isEating;

	private Vector3 lastRoadPos;

	/// <summary>
	/// Seconds since drift last changed, counted in FixedUpdate.
	/// </summary>
	public float sinceDrift;

	/// <summary>
	/// Remaining boost time in seconds.
	/// </summary>
	public float speedBoost;

	/// <summary>
	/// 1 or -1 for drifts started with positive or negative steering, 0 for none; set only through
	/// RPCA_ChangeDrift.
	/// </summary>
	public int drift;

	public List<Horse.Seat> seats = new List<Horse.Seat>();

	[Serializable]
	public class Seat
	{
		[HideInInspector]
		public Horse horse;

		public Transform seatPos;

		public Player occupant;

		public int seatID;
	}
}
