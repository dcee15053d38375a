/*
 * Every LateUpdate, turns this object's forward axis toward the active camera's position.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    void LateUpdate()
    {
        transform.rotation = Quaternion.LookRotation(ActiveCamera.instance.transform.position - transform.position);   
    }
}
