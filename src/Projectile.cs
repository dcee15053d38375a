using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// A bullet. Every client flies its own copy; only the shooter's copy reports a hit, through
/// Gun.RPCA_Hit, which hands it to UnpackHit on every client. Each copy stops at its own first
/// hit until then.
/// </summary>
public class Projectile : MonoBehaviour
{
	public Action<ProjectileHitData> hitAction;

	public Action<ProjectileHitData> dieAction;

	public float damage;

	public float knockback;

	public float distanceTravelled;

	public int bounces;

	public int bulletID;

	/// <summary>
	/// Start velocity in the projectile's own space; Gun sets its length to the projectile speed.
	/// </summary>
	public Vector3 localForce = Vector3.forward;

	public float gravity = 1f;

	public Player playerSpawner;

	private Vector3 velocity;

	private bool waitingForHit;

	private Dictionary<Transform, float> ignoredRoots = new Dictionary<Transform, float>();

	private void Start()
	{
		velocity = base.transform.TransformDirection(localForce);
	}

	/// <summary>
	/// Relative to the base damage the player's damage multiplier uses (Player.GetDamageMultiplier).
	/// </summary>
	public float DamageMultiplier()
	{
		return damage / 51f;
	}

	public void IgonreRootFor(Transform root, float seconds)
	{
		ignoredRoots[root] = Time.time + seconds;
	}

	private void Update()
	{
		if (waitingForHit)
		{
			return;
		}
		velocity += Physics.gravity * gravity * Time.deltaTime;
		Vector3 step = velocity * Time.deltaTime;
		RaycastHit hit = default(RaycastHit);
		bool didHit = false;
		foreach (RaycastHit h in Physics.RaycastAll(base.transform.position, step, step.magnitude, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
		{
			if ((!didHit || h.distance < hit.distance) && !(ignoredRoots.TryGetValue(h.transform.root, out float until) && Time.time < until))
			{
				hit = h;
				didHit = true;
			}
		}
		if (!didHit)
		{
			base.transform.position += step;
			base.transform.rotation = Quaternion.LookRotation(velocity);
			distanceTravelled += step.magnitude;
			return;
		}
		distanceTravelled += hit.distance;
		base.transform.position = hit.point;
		waitingForHit = true;
		if (playerSpawner.refs.view.IsMine)
		{
			PhotonView hitView = hit.transform.GetComponentInParent<PhotonView>();
			playerSpawner.refs.view.RPC("RPCA_Hit", RpcTarget.All, hit.point, hit.normal, hitView ? hitView.ViewID : -1, bulletID);
		}
	}

	/// <summary>
	/// Runs the hit on this client: effects and card hits, then a bounce while bounces are left,
	/// otherwise dieAction and removal.
	/// </summary>
	public void UnpackHit(Vector3 point, Vector3 normal, int hitViewID)
	{
		PhotonView hitView = PhotonNetwork.GetPhotonView(hitViewID);
		ProjectileHitData hit = new ProjectileHitData(point, normal, hitView ? hitView.transform : null, hitView ? hitView.GetComponent<Rigidbody>() : null, hitView ? hitView.GetComponent<Player>() : null, base.gameObject);
		base.transform.position = point;
		hitAction?.Invoke(hit);
		playerSpawner.ProjectileHit(hit);
		if (bounces > 0)
		{
			bounces--;
			velocity = Vector3.Reflect(velocity, normal);
			base.transform.position += normal * 0.01f;
			waitingForHit = false;
			return;
		}
		dieAction?.Invoke(hit);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
