/*
 * Drives this object's rotation as a springy camera pivot for a player. For the local player, look
 * input and smoothed movement input nudge the rotation each LateUpdate. A spring with drag then
 * pulls its forward and up axes back toward the active camera's axes. For other players it eases
 * toward player.refs.cameraRot instead, and with doJiggle off it eases back to the local rotation
 * captured at Start.
 */
using UnityEngine;

public class CameraPoint : MonoBehaviour
{
    public LayerMask layer;

    RaycastHit hit;
    public float xOffset;
    public float lerp = 25;
    public float offsetMod = 1;
    public float spring = 10;
    public float drag = 10;
    public float xMovement;
    public float yMovement;
    public float movementMovement = 0.3f;
    public bool doJiggle = true;
    /// <summary>
    /// Angular velocity of the spring, in degrees per second around a world axis; it is carried
    /// between frames.
    /// </summary>
    Vector3 vel;
    Player player;
    public Quaternion startLocal;

    private Vector2 moveInpt = Vector2.zero;

    public Transform targetRotWhenNoJiggle;
    bool isLocal = false;
    private void Start()
    {
        player = GetComponentInParent<Player>();
        if (player.IsLocalPlayer())
        {
            isLocal = true;
        }
        startLocal = transform.localRotation;
    }
    private void LateUpdate()
    {
        if (ActiveCamera.instance)
        {
            if (doJiggle == false)
            {
                // This branch returns before any input or spring work, so vel keeps its last value
                // until jiggle resumes.
                transform.localRotation = Quaternion.Lerp(transform.localRotation, startLocal, Time.deltaTime * 10);
                return;
            }
            if (isLocal)
            {
                transform.Rotate(ActiveCamera.instance.transform.up * (xMovement) * player.refs.input.lookInput.x);
                transform.Rotate(ActiveCamera.instance.transform.right * (yMovement) * player.refs.input.lookInput.y);

                // Movement input is smoothed at rate 5 per second, so the tilt from strafing or
                // moving forward eases in and out instead of snapping.
                moveInpt = Vector2.Lerp(moveInpt, player.refs.input.movementInput, Time.deltaTime * 5);
                transform.Rotate(ActiveCamera.instance.transform.up * (movementMovement) * moveInpt.x * 2);
                transform.Rotate(ActiveCamera.instance.transform.forward * (movementMovement) * moveInpt.x);
                transform.Rotate(ActiveCamera.instance.transform.right * (movementMovement) * -moveInpt.y);

                Vector3 camForward = ActiveCamera.instance.transform.forward;
                Vector3 camUp = ActiveCamera.instance.transform.up;


                // The spring target is the axis of the gap scaled by its angle in degrees: a 30
                // degree gap between forward vectors gives a push of length 30. Parallel vectors
                // give a zero cross product and add nothing. The up-axis term below adds at half
                // weight.
                Vector3 dir = Vector3.Cross(transform.forward, camForward).normalized * (Vector3.Angle(transform.forward, camForward));
                dir += Vector3.Cross(transform.up, camUp).normalized * (Vector3.Angle(transform.up, camUp)) * 0.5f;
                // vel is eased toward dir times spring at rate drag, then applied as world-space
                // degrees per second.
                vel = FRILerp.Lerp(vel, dir * spring, drag, true);
                transform.Rotate(vel * Time.deltaTime, Space.World);
            }
            else
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, player.refs.cameraRot.transform.rotation, lerp * Time.deltaTime);
            }
        }
    }
}
