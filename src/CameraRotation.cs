/*
 * Springs this object's rotation toward target's forward and up axes each LateUpdate. The y
 * component of target's forward is flattened to half for remote players and to 0.95 for the local
 * one. When the gun is enabled and the Damage stat exceeds 70, an extra yaw against horizontal
 * look input is added.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour
{
    public Transform target;

    Vector3 vel;
    public float spring;
    public float drag;
    Player player;
    private void Start()
    {
        player = GetComponentInParent<Player>();
    }
    void LateUpdate()
    {
        if (target == null)
            return;
        Vector3 camRot = target.forward;
        if (player.IsLocalPlayer() == false)
        {
            // Scaling y without renormalizing only tilts the aim toward horizontal; the normalized
            // cross product and Vector3.Angle ignore length.
            camRot.y *= 0.5f;
        }
        else
        {
            camRot.y *= 0.95f;
        }
        if(player.refs.gun.enabled && player.stats.Damage.GetValue() > 70)
        transform.Rotate(target.up * 0.25f * -player.refs.input.lookInput.x);


        Vector3 dir = Vector3.Cross(transform.forward, camRot).normalized * (Vector3.Angle(transform.forward, camRot));
        dir += Vector3.Cross(transform.up, target.up).normalized * (Vector3.Angle(transform.up, target.up))*0.2f;
        vel = FRILerp.Lerp(vel, dir * spring, drag, true);
        transform.Rotate(vel * Time.deltaTime, Space.World); 
        
    }

    internal void ResetRot()
    {
    }
}
