/*
 * Empty component: its Start and Update hooks run with no effect.
 */
using UnityEngine;

public class GraveStoneLocation : MonoBehaviour
{
    void Start()
    {
        
    }

    private void Update()
    {
    }
}
