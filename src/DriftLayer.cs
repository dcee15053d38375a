/*
 * Every frame, copies driftinLayer into the animator's "Drift Layer" bool.
 */
using UnityEngine;

public class DriftLayer : MonoBehaviour
{

    public Animator anim;
    public bool driftinLayer;
    private void Update()
    {
        anim.SetBool("Drift Layer", driftinLayer);
    }


} 
