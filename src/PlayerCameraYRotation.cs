/*
 * Drives the local player's view from look input, and only while the map is closed; other players'
 * instances return early. x accumulates yaw about world up and y accumulates pitch, clamped to ±75
 * degrees. AddMovement adds input scaled by sensitivity, and SaveRot copies the current yaw back
 * into x.
 */
using UnityEngine;

public class PlayerCameraYRotation : MonoBehaviour
{
	public float y;
	public float x;
	private Pl_Input input;
	private Player player;


	void Start()
	{
		input = GetComponentInParent<Pl_Input>();
		player = GetComponentInParent<Player>();
	}

	void Update()
	{
		if (!player.IsLocalPlayer())
		{
			return;
		}

		if (!MapHandler.instance.enabled)
		{
			x += input.lookInput.x;
			y -= input.lookInput.y;
		}

		y = Mathf.Clamp(y, -75, 75);
		transform.localEulerAngles = new Vector3(y, 0, 0);

		transform.Rotate(Vector3.up * (x), Space.World);

		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(transform.forward, Vector3.up), 0.5f);
	}

	internal void ResetRot()
	{
		x = 0;
		y = 0;
	}

	internal void SaveRot()
	{
		x = transform.localEulerAngles.y;
	}

	internal void AddMovement(Vector2 toAdd)
	{
		x += toAdd.x * player.refs.input.GetSens();
		y -= toAdd.y * player.refs.input.GetSens();
	}
}
