/*
 * Reads mouse and key input each frame into public fields that movement and other player scripts
 * poll. Look input is scaled by sens, the sensitivity setting and the camera's multiplier, or
 * zeroed when InputHandler refuses input. WASD becomes a camera-relative, flattened, unit
 * movementDirection, and GroundedMovementDirection bends it along the ground slope. Button fields
 * pair a pressed-this-frame flag with a held flag.
 */
using UnityEngine;

public class Pl_Input : MonoBehaviour
{
	public Landfall.Settings.FloatSetting sensitivitySetting;

	public Vector2 lookInput;

	public Vector2 movementInput;

	public Vector3 movementDirection;

	public Vector3 lastMovementDirection;

	public bool jumpWasPressed;

	public bool jumpIsPressed;

	public bool sprintWasPressed;

	public bool sprintIsPressed;

	public bool crouchWasPressed;

	public bool crouchIsPressed;

	public bool clickWasPressed;

	public bool clickIsPressed;

	public Transform lockTarget;

	private Player player;

	private float sens = 1f;

	public bool doInput = true;

	private void Start()
	{
		this.player = base.GetComponent<Player>();
	}

	public float GetSens()
	{
		return this.sens;
	}

	private void Update()
	{
		if (!this.doInput)
		{
			// With input disabled, movementDirection is still rebuilt from the existing
			// movementInput so it tracks the camera's heading.
			this.SetMove();
			return;
		}
		if (InputHandler.TakeInput())
		{
			// Halved product of both sensitivities; for example sens 1 and a setting of 2 give a
			// scale of 1.
			float lookScale = this.sens * this.sensitivitySetting.value * 0.5f;
			this.lookInput.x = Input.GetAxis("Mouse X") * lookScale;
			this.lookInput.y = Input.GetAxis("Mouse Y") * lookScale;
		}
		else
		{
			this.lookInput.x = 0f;
			this.lookInput.y = 0f;
		}
		// An inactive player returns before movementInput and button flags are reset, so they keep
		// their last values.
		if (!this.player.data.playerActive)
		{
			return;
		}
		this.lookInput *= ActiveCamera.instance.GetSensM();
		// Opposite keys cancel, leaving that axis at 0.
		this.movementInput = Vector2.zero;
		if (InputHandler.WalkLeft.GetKey())
		{
			this.movementInput.x -= 1f;
		}
		if (InputHandler.WalkRight.GetKey())
		{
			this.movementInput.x += 1f;
		}
		if (InputHandler.WalkForward.GetKey())
		{
			this.movementInput.y += 1f;
		}
		if (InputHandler.WalkBack.GetKey())
		{
			this.movementInput.y -= 1f;
		}
		this.SetMove();
		this.jumpWasPressed = InputHandler.Jump.GetKeyDown();
		this.jumpIsPressed = InputHandler.Jump.GetKey();
		this.sprintWasPressed = InputHandler.Sprint.GetKeyDown();
		this.sprintIsPressed = InputHandler.Sprint.GetKey();
		this.crouchWasPressed = InputHandler.Crouch.GetKeyDown();
		this.crouchIsPressed = InputHandler.Crouch.GetKey();
		this.clickWasPressed = InputHandler.LeftMouseButton.GetKeyDown();
		this.clickIsPressed = InputHandler.LeftMouseButton.GetKey();
	}

	private void SetMove()
	{
		// cameraRot is temporarily turned to pure yaw so pitch does not tilt movement, then
		// restored below.
		Quaternion rotation = this.player.refs.cameraRot.transform.rotation;
		Vector3 forward = this.player.refs.cameraRot.transform.forward;
		forward.y = 0f;
		this.player.refs.cameraRot.transform.rotation = Quaternion.LookRotation(forward);
		// Normalizing the input makes diagonals as fast as single keys.
		this.movementDirection = this.player.refs.cameraRot.transform.TransformDirection(new Vector3(this.movementInput.x, 0f, this.movementInput.y).normalized);
		this.player.refs.cameraRot.transform.rotation = rotation;
		this.movementDirection.y = 0f;
		this.movementDirection = this.movementDirection.normalized;
		// lastMovementDirection keeps the last non-zero direction once input stops.
		if (this.movementDirection.magnitude > 0.1f)
		{
			this.lastMovementDirection = this.movementDirection;
		}
	}

	public Vector3 GroundedMovementDirection()
	{
		if (!this.player.data.isGrounded)
		{
			return this.movementDirection;
		}
		// The double cross product projects movement onto the ground plane, keeping its heading;
		// multiplying by the original magnitude restores zero length for no input.
		Vector3 slopeDirection = Vector3.Cross(this.player.data.groundNormal, Vector3.Cross(this.movementDirection, Vector3.up)).normalized;
		return slopeDirection * this.movementDirection.magnitude;
	}
}
