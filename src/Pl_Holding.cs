/*
 * Keeps the held item in front of the active camera and swaps it for another by lowering the old
 * one and raising the new one. LateUpdate eases currentPos toward the hip or aim offset, adds the
 * transient offsetOffset and the item's own offset, and places the item in camera space with
 * HoldingMotion sway. SwitchTo starts ISwitchTo, which writes offsetOffset each frame while it
 * destroys the old item and spawns the new one.
 */
using System;
using System.Collections;
using UnityEngine;

public class Pl_Holding : MonoBehaviour
{
	public GameObject startWith;

	[HideInInspector]
	public Holdable held;

	public Vector3 offset;

	public Vector3 offsetAim;

	public Vector3 offsetOffset;

	public AnimationCurve switchCurve;

	public AnimationCurve upCurve;

	private Coroutine switchCor;

	private Player player;

	private Vector3 currentPos;

	private void Start()
	{
		this.player = base.GetComponentInParent<Player>();
		this.currentPos = this.offset;
		base.GetComponentInParent<Player>().IsLocalPlayer();
	}

	private void OnDestroy()
	{
		// The held item is a separate object, so it is destroyed here along with its holder.
		if (base.gameObject && this.held && this.held.gameObject)
		{
			UnityEngine.Object.Destroy(this.held.gameObject);
		}
	}

	public void LateUpdate()
	{
		if (!this.held)
		{
			return;
		}
		// Only the local player's item is hidden while seated; remote copies stay visible.
		if (this.player.IsLocalPlayer() && this.player.data.currentSeat != null)
		{
			this.held.gameObject.SetActive(false);
		}
		else
		{
			this.held.gameObject.SetActive(true);
		}
		// Right mouse selects offsetAim; a factor of deltaTime*15 closes about a quarter of the
		// gap per frame at 60 fps (1/60*15 = 0.25).
		this.currentPos = Vector3.Lerp(this.currentPos, (Input.GetMouseButton(1) ? this.offsetAim : this.offset) + this.offsetOffset + this.held.offset, Time.deltaTime * 15f);
		this.held.transform.position = ActiveCamera.instance.transform.TransformPoint(this.currentPos + HoldingMotion.instance.GetOffsetPos());
		this.held.transform.localEulerAngles = ActiveCamera.instance.transform.localEulerAngles + HoldingMotion.instance.GetOffsetRot();
	}

	internal void SwitchTo(GameObject spawn)
	{
		// While a switch is running, further requests are dropped, not queued.
		if (this.switchCor != null)
		{
			return;
		}
		this.switchCor = base.StartCoroutine(this.ISwitchTo(spawn));
	}

	private IEnumerator ISwitchTo(GameObject spawn)
	{
		if (spawn != null)
		{
			base.transform.root.GetComponentInChildren<IKArm>(true).gameObject.SetActive(true);
		}
		// The drop lasts as long as the time of switchCurve's last key.
		float t = this.switchCurve.keys[this.switchCurve.keys.Length - 1].time;
		float c = 0f;
		while (c < t)
		{
			c += Time.deltaTime;
			// A curve value of 1 puts the item 1.5 units below its resting offset.
			this.offsetOffset = Vector3.down * 1.5f * this.switchCurve.Evaluate(c);
			yield return null;
		}
		if (this.held)
		{
			UnityEngine.Object.Destroy(this.held.gameObject);
		}
		// A null spawn leaves the hands empty: the arm is hidden and switchCor cleared so new
		// switches are accepted.
		if (spawn == null)
		{
			base.transform.root.GetComponentInChildren<IKArm>(true).gameObject.SetActive(false);
			this.switchCor = null;
			yield break;
		}
		this.held = UnityEngine.Object.Instantiate(spawn).GetComponent<Holdable>();
		this.held.holder = base.GetComponentInParent<Player>();
		SpawnedObject.ConfigureNewObject(this.held.gameObject, base.gameObject.transform.root.gameObject);
		// The raise plays upCurve backward, from its last key time down to zero.
		c = this.upCurve.keys[this.upCurve.keys.Length - 1].time;
		while (c > 0f)
		{
			c -= Time.deltaTime;
			this.offsetOffset = Vector3.down * 1.5f * this.upCurve.Evaluate(c);
			yield return null;
		}
		this.switchCor = null;
	}
}
