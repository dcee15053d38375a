/*
 * Places the main camera in each LateUpdate: it copies the rotation of the local player's camera
 * position, follows that point or a ridden horse with an offset, adds the offsetObjects offsets,
 * and pulls in when something blocks the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainCameraMovement : MonoBehaviour
{
    public Transform targetTransform;

    public List<Transform> offsetObjects;

    public Vector3 offset;

    private bool followingHorse;
    private Transform horseTransform;

    void Start()
    {
        offsetObjects.Add(CameraOffset.instance);
    }
    private void LateUpdate()
    {
        // Once found, the target is used from the next frame on.
        if (!targetTransform)
        {
            if (Player.localplayer)
            {
                targetTransform = Player.localplayer.GetComponentInChildren<CameraPosition>().transform;
            }
            return;
        }
        if (Player.localplayer)
        {
            if (Player.localplayer.data.currentSeat != null)
            {
                horseTransform = Player.localplayer.data.currentSeat.horse.transform;
                // While seated, the offset eases toward (1.5, 3, -10), with height 1.5 while the
                // horse drifts, at rate deltaTime × 10; on leaving the seat it snaps to zero.
                offset = Vector3.Lerp(offset, new Vector3(1.5f, Player.localplayer.data.currentSeat.horse.drift != 0 ? 1.5f : 3, -10f), Time.deltaTime * 10);
                followingHorse = true;
            }
            else
            {
                horseTransform = null;
                offset = Vector3.zero;
                followingHorse = false;
            }
        }

        transform.rotation = targetTransform.rotation;

        Vector3 followPoint = followingHorse ? horseTransform.position + Vector3.up * 2 : targetTransform.position;
        Vector3 obstructionTarget = followPoint;

        float speedMultiplier = 1;
        if (Player.localplayer)
        {
            speedMultiplier = Player.localplayer.data.speedM;
        }

        // At speedM 2, an offset z of -10 becomes -5, which brings the camera closer.
        Vector3 endPos = followPoint + transform.forward * (offset.z / speedMultiplier) + transform.up * offset.y + transform.right * offset.x;

        Vector3 rot = transform.eulerAngles;

        Vector3 transformPos = endPos;


        for (int i = 0; i < offsetObjects.Count; i++)
        {
            rot += offsetObjects[i].localEulerAngles;
            transformPos += offsetObjects[i].localPosition;
        }
        //Collision handling
        var hit = PhysicsFunctions.GetObstructionPointRaycast(obstructionTarget, transformPos, 0.5f, true);
        if (hit.transform)
        {
            // On a hit, the camera moves along the line from the follow point out to the hit
            // distance.
            transformPos = obstructionTarget + hit.distance * (transformPos - obstructionTarget).normalized;
        }

        transform.eulerAngles = rot;
        transform.position = transformPos;
    }
}
