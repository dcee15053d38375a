/*
 * Counts seconds down, then removes the object, either at once or, when animate is set, by
 * shrinking it along a curve from 1 to 0. The overrun is multiplied by five, so the shrink takes
 * 0.2 s. Networked objects are destroyed through Photon and only by their owner; other clients
 * wait for that.
 */
using Photon.Pun;
using UnityEngine;

public class RemoveAfterSeconds : MonoBehaviour
{
	public float seconds = 5;
	public bool animate;
	private Vector3 defaultScale;
	AnimationCurve curve = AnimationCurve.EaseInOut(0, 1, 1, 0);
	private PhotonView view;

	void Update()
	{
		seconds -= Time.deltaTime;
		if (seconds < 0)
		{
			if (animate)
			{
				float time = (-seconds) * 5;

				transform.localScale = defaultScale * curve.Evaluate(time);
				if (transform.localScale.x <= 0)
				{
					if (view)
					{
						if (view.IsMine)
						{
							PhotonNetwork.Destroy(this.gameObject);
						}
					}
					else
					{
						Destroy(this.gameObject);
					}
				}
			}
			else
			{
				if (view)
				{
					if (view.IsMine)
					{
						PhotonNetwork.Destroy(this.gameObject);
					}
				}
				else
				{
					Destroy(this.gameObject);
				}
			}
		}
	}

	private void Start()
	{
		view = GetComponent<PhotonView>();
		defaultScale = transform.localScale;
	}

	internal void SetSettings(float seconds, bool animate)
	{
		// The added key makes the scale overshoot to 1.2 times at 0.3 along the curve before it
		// shrinks.
		curve.AddKey(new Keyframe(0.3f, 1.2f));
		this.seconds = seconds;
		this.animate = animate;
	}
}
