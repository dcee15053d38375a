/*
 * Holds one contact's point, surface normal and touched transform; GetDataFromCol fills it from a
 * collision's first contact.
 */
using UnityEngine;

public class ColData
{
	public ColData(Vector3 point, Vector3 normal, Transform transf)
	{
		this.point = point;
		this.normal = normal;
		this.transf = transf;
	}

	public static ColData GetDataFromCol(Collision collision)
	{
		return new ColData(collision.contacts[0].point, collision.contacts[0].normal, collision.collider.transform);
	}

	public Vector3 point;

	public Vector3 normal;

	public Transform transf;
}
