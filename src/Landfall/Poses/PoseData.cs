/*
 * Asset that stores a pose as parallel arrays of local rotations and positions, one entry per
 * TrackedBone in the order passed to SetData. Poseable.LoadPose writes them back by that same
 * index.
 */
using UnityEngine;

namespace Landfall.Poses;

[CreateAssetMenu(menuName = "Landfall/Pose Data")]
public class PoseData : ScriptableObject
{
    public Quaternion[] localRotations;
    public Vector3[] localPosistions;
    
    public void SetData(TrackedBone[] trackedBones)
    {
        this.localRotations = new Quaternion[trackedBones.Length];
        this.localPosistions = new Vector3[trackedBones.Length];
        for (int i = 0; i < trackedBones.Length; i++)
        {
            Transform transform = trackedBones[i].transform;
            localRotations[i] = transform.localRotation;
            localPosistions[i] = transform.localPosition;
        }
    }
}
