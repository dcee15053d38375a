/*
 * Provides a method that destroys this component's whole GameObject.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
