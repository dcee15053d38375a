/*
 * Serializable pairing of a rigidbody with a float multiplier, default 1.
 */
using System;
using UnityEngine;

[Serializable]
public class RigWithMultiplier
{
	public Rigidbody rig;

	public float mutliplier = 1f;
}
