/*
 * Plays this object's sounds near the camera: the whole sfx array once each time play turns true,
 * and single hit, kill and chat sounds on request.
 */
using Landfall;
using UnityEngine;

public class PlayerSFXHandler : BatchableBehaviour
{
	public bool play;

	public SFX_Instance[] sfx;

	public SFX_Instance hitmarkSound;

	public SFX_Instance killSound;

	public SFX_Instance chatSound;

	private bool toggle;

	private Transform followTrans;

	private void Start()
	{
		SpawnedObject spawned = GetComponent<SpawnedObject>();
		if (spawned != null)
		{
			followTrans = spawned.spawner.transform;
		}
		else
		{
			followTrans = base.transform.root;
		}
	}

	public override void BatchedUpdate()
	{
		if (play && !toggle)
		{
			// Stops at the first failure, since every call checks the same camera and distance;
			// toggle is set even then, so a missed play waits for play to go false and true again.
			for (int i = 0; i < sfx.Length && TryPlaySFX(sfx[i]); i++)
			{
			}
			toggle = true;
		}
		if (!play)
		{
			toggle = false;
		}
	}

	public void PlayHitmark()
	{
		TryPlaySFX(hitmarkSound);
	}

	public void PlayKill()
	{
		TryPlaySFX(killSound);
	}

	public void PlayChat()
	{
		TryPlaySFX(chatSound);
	}

	private bool TryPlaySFX(SFX_Instance _sfx)
	{
		if (ActiveCamera.instance == null)
		{
			return false;
		}
		Vector3 cameraPosition = ActiveCamera.instance.cam.transform.position;
		if (Vector3.Distance(transform.position, cameraPosition) > 400f)
		{
			return false;
		}
		SFX_Player.instance.PlaySFX(_sfx, transform.position, transform.root, null, 1f, false);
		return true;
	}
}
