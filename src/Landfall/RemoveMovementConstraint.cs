/*
 * Animation Rigging constraint that pulls a transform's local z position toward zero by the
 * constraint weight and leaves x and y untouched. The binder binds a read-write handle to
 * constrainedObject when the rig is built, and the job applies the pull each animation frame.
 */
using System;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Animations.Rigging;
using Unity.Mathematics;

namespace Landfall
{
    [DisallowMultipleComponent]
    [AddComponentMenu("Landfall/Remove Movement Constraint")]
    public class RemoveMovementConstraint : RigConstraint<
        RemoveMovementConstraintJob,
        RemoveMovementConstraintJobData,
        RemoveMovementConstraintBinder>
    {
    }

    public class RemoveMovementConstraintBinder : AnimationJobBinder<RemoveMovementConstraintJob, RemoveMovementConstraintJobData>
    {
        public override RemoveMovementConstraintJob Create(Animator animator, ref RemoveMovementConstraintJobData data, Component component)
        {
            var job = new RemoveMovementConstraintJob();
            job.constrained = ReadWriteTransformHandle.Bind(animator, data.constrainedObject);

            return job;
        }

        /// <summary>
        /// Nothing to release, since the job holds only the transform handle.
        /// </summary>
        public override void Destroy(RemoveMovementConstraintJob job)
        {
        }
    }

    public struct RemoveMovementConstraintJob : IWeightedAnimationJob
    {
        public ReadWriteTransformHandle constrained;
        public FloatProperty jobWeight { get; set; }

        public void ProcessAnimation(AnimationStream stream)
        {
            float weight = jobWeight.Get(stream);

            // At weight 0 the pose is left as animated.
            if (weight > 0f)
            {
                Vector3 value = constrained.GetLocalPosition(stream);

                // Example: a z of 0.4 at weight 0.5 becomes 0.2; at weight 1 it becomes 0.
                value.z = math.lerp(value.z, 0, weight);

                constrained.SetLocalPosition(stream, value);
            }
        }

        public void ProcessRootMotion(AnimationStream stream)
        {

        }
    }

    [Serializable]
    public struct RemoveMovementConstraintJobData : IAnimationJobData
    {
        /// <summary>
        /// Scene values of this transform are synced into the animation stream.
        /// </summary>
        [SyncSceneToStream] public Transform constrainedObject;

        public bool IsValid() => !(constrainedObject == null);

        public void SetDefaultValues()
        {
            constrainedObject = null;
        }
    }
}
