/*
 * Poses this object by copying a stored PoseData onto its TrackedBone children, with ChangePose
 * choosing the data by list index.
 */
using System;
using UnityEngine;
using UnityEngine.Animations.Rigging;

namespace Landfall.Poses;

/// <summary>
/// A component that allows an object to store and load a pose data object 
/// </summary>
public class Poseable : MonoBehaviour
{
    [SerializeField]
    private PoseData[] m_Poses;
    
    public void ChangePose(int poseID)
    {
        if (m_Poses.Length == 0)
        {
            Debug.LogError("No Poses On Knight: " + base.name, this);
            return;
        }
        // An index past the end logs an error and falls back to the last pose, so with 3 poses, ID
        // 7 loads index 2.
        if (poseID >= m_Poses.Length)
        {
            Debug.LogError("Pose Knight Index overflow: " + base.name, this);
            poseID = m_Poses.Length - 1;
        }
        LoadPose(m_Poses[poseID]);
    }
    
    public void LoadPose(PoseData data)
    {
        TrackedBone[] bones = GetComponentsInChildren<TrackedBone>();
        // Bones are matched by their GetComponentsInChildren order. This hierarchy needs at least
        // as many TrackedBones as the pose, in the same order it was captured.
        for(int i = 0; i < data.localRotations.Length; i++)
        {
            Transform bone = bones[i].transform;
            bone.localPosition = data.localPosistions[i];
            bone.localRotation = data.localRotations[i];
        }
    }
}
