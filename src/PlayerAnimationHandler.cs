/*
 * Feeds a player's Animator each frame from the parent Player's data, its seat and horse, input
 * and map state. Other code reports one-off events through the small methods, which raise flags;
 * Update writes each flag to its parameter and clears it, so each event reaches the animator on
 * one frame. The held object and action type persist until replaced.
 */
using UnityEngine;

public class PlayerAnimationHandler : MonoBehaviour
{
	private Player player;

	private Animator anim;

	public float mapX;

	public float mapY;

	/// <summary>
	/// Player is looked up on a parent and Animator on this object; Update needs both.
	/// </summary>
	private void Awake()
	{
		player = GetComponentInParent<Player>();
		anim = GetComponent<Animator>();
	}

	public float ignoreTimer;

	private float lastHorsePos;

	private float lastSeatPos;

	private bool wasSeated;

	public PlayerCameraYRotation yRot;

	private void Update()
	{
		// Counts down the window opened by SwapItem, during which Swapped Item stays forced true.
		ignoreTimer -= Time.deltaTime;
		if (player.data.currentSeat != null)
		{
			Horse horse = player.data.currentSeat.horse;
			anim.SetBool("On Horse", value: true);
			anim.SetBool("In Driver Seat", player.data.currentSeat.seatID == 0);
			bool driftRight = false;
			bool driftLeft = false;
			if (horse.drift == 1)
			{
				driftRight = true;
			}
			if (horse.drift == -1)
			{
				driftLeft = true;
			}
			anim.SetBool("DriftR", driftRight);
			anim.SetBool("DriftL", driftLeft);
			anim.SetFloat("Boost Time", horse.speedBoost);
			// Horse velocity is turned into the horse's local axes, so z is forward, x sideways
			// and y up relative to the horse.
			Vector3 localVelocity = horse.transform.InverseTransformDirection(player.data.currentSeat.horse.rig.velocity);
			anim.SetFloat("Local Velocity Forward", localVelocity.z);
			anim.SetFloat("Local Velocity Side", localVelocity.x);
			anim.SetFloat("Local Velocity Up", localVelocity.y);
			// Seat bounce relative to the horse: the horse's own vertical move is subtracted,
			// leaving only the seat's movement. The first seated frame starts from where it is.
			if (!wasSeated)
			{
				lastSeatPos = player.data.currentSeat.seatPos.position.y;
				lastHorsePos = horse.transform.position.y;
				wasSeated = true;
			}
			// Example: the horse rose 0.03 and the seat 0.05, so seatRise is 0.02, sent as 1.6 and
			// smoothed over 0.4 seconds.
			float horseRise = horse.transform.position.y - lastHorsePos;
			float seatRise = player.data.currentSeat.seatPos.position.y - lastSeatPos - horseRise;
			anim.SetFloat("Seat Local Up Velocity", seatRise * 80f, 0.4f, Time.deltaTime);
			lastSeatPos = player.data.currentSeat.seatPos.position.y;
			lastHorsePos = horse.transform.position.y;
		}
		else
		{
			anim.SetBool("On Horse", value: false);
			// Clearing this makes the next mount reseed the last positions instead of measuring a
			// jump from an old seat.
			wasSeated = false;
		}
		anim.SetFloat("Joystick X", player.refs.input.movementInput.x, 0.15f, Time.deltaTime);
		anim.SetFloat("Joystick Y", player.refs.input.movementInput.y, 0.15f, Time.deltaTime);
		anim.SetInteger("Held Object", (int)currentHeldObject);
		anim.SetBool("Is Grounded", player.data.isGrounded);
		anim.SetBool("Is Dead", player.data.isGhost);
		anim.SetBool("Is Crouching", player.data.isCrouching);
		anim.SetBool("Doing Action", didAction);
		anim.SetBool("Interacting", player.data.isChanneling);
		if (ignoreTimer <= 0f)
		{
			anim.SetBool("Swapped Item", swappedItem);
			// The timer is held at zero rather than running further negative while idle.
			ignoreTimer = 0f;
		}
		else
		{
			anim.SetBool("Swapped Item", value: true);
		}
		swappedItem = false;
		didAction = false;
		anim.SetInteger("Action Type", (int)currentActionType);
		anim.SetBool("Revive", didRevive);
		didRevive = false;
		anim.SetBool("Melee", kicked);
		kicked = false;
		anim.SetBool("Picked Up", pickedUp);
		pickedUp = false;
		anim.SetInteger("Damage Reaction", damageFeedback);
		damageFeedback = 0;
		anim.SetFloat("Y Angle", yRot.y);
		// Depleted is true only for a gun with no loaded bullets and no ammo, a bomb count of
		// zero, or a bandage count of zero.
		bool depleted = false;
		if (player.data.currentHeldObject == HeldObject.Gun && player.data.bulletsLoaded == 0 && player.data.totalAmmo == 0)
		{
			depleted = true;
		}
		if (player.data.currentHeldObject == HeldObject.Bomb && player.data.currentBombs == 0)
		{
			depleted = true;
		}
		if (player.data.currentHeldObject == HeldObject.Bandage && player.data.currentBandage == 0)
		{
			depleted = true;
		}
		anim.SetBool("Depleted", depleted);
		anim.SetBool("Jumped", jumped);
		jumped = false;
		anim.SetInteger("Current Weapon", player.data.currentWeaponID);
		// Map parameters are driven only for the local player, whose finger position, scroll and
		// left mouse button come from this machine.
		if (player.IsLocalPlayer())
		{
			anim.SetFloat("Map Y", MapHandler.instance.fingerPos.y);
			anim.SetFloat("Map X", MapHandler.instance.fingerPos.x);
			anim.SetFloat("Map Scroll", MapHandler.instance.scrollDelta);
			anim.SetBool("Map Drag", InputHandler.LeftMouseButton.GetKey());
		}
	}

	private int damageFeedback;

	private bool didRevive;

	private bool pickedUp;

	private bool kicked;

	private bool jumped;

	internal void TakeDamage()
	{
		if (!player.IsLocalPlayer())
		{
			// Only non-local players get a reaction; integer Range excludes the top, so the value
			// is 1, 2 or 3, and zero means none.
			damageFeedback = Random.Range(1, 4);
		}
	}

	internal void DidRevive()
	{
		didRevive = true;
	}

	internal void PlayerPickedUp()
	{
		pickedUp = true;
	}

	internal void PlayerKicked()
	{
		kicked = true;
	}

	public HeldObject currentHeldObject;

	public ActionType currentActionType;

	private bool swappedItem;

	private bool didAction;

	public void AnimJump()
	{
		jumped = true;
	}

	public void SwapItem()
	{
		// Opens a 0.25 second window in which Update keeps Swapped Item true whatever the flag
		// says.
		ignoreTimer = 0.25f;
	}

	internal void SwappedItem()
	{
		swappedItem = true;
	}

	public void DidAction(ActionType actionType)
	{
		didAction = true;
		currentActionType = actionType;
	}

	/// <summary>
	/// Sets the animator's held object and the player data's together, and flags the swap for the
	/// next Update.
	/// </summary>
	public void SetHeld(HeldObject held)
	{
		swappedItem = true;
		currentHeldObject = held;
		player.data.currentHeldObject = held;
	}

	public enum ActionType
	{
		Primary,
		Secondary
	}

	public enum HeldObject
	{
		Nothing,
		Gun,
		Bomb,
		Bandage,
		Map,
		Trumpet,
		Flag
	}
}
