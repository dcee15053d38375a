/*
 * At start, gives the Rigidbody a random linear velocity and a random angular velocity. For both,
 * x and z are drawn from plus or minus sideRange and y from rangeDown to rangeUp.
 */
using System;
using UnityEngine;

public class SolvonoRandomForces : MonoBehaviour
{
    public float sideRange;
    public float rangeUp;
    public float rangeDown;
    void Start()
    {
        GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(-sideRange, sideRange), UnityEngine.Random.Range(rangeDown, rangeUp), UnityEngine.Random.Range(-sideRange, sideRange));
        GetComponent<Rigidbody>().angularVelocity = new Vector3(UnityEngine.Random.Range(-sideRange, sideRange), UnityEngine.Random.Range(rangeDown, rangeUp), UnityEngine.Random.Range(-sideRange, sideRange));
    }
}
