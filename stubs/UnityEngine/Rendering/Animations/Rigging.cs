// Stand-in for the engine's animation jobs (UnityEngine.Animations) and the animation-rigging package
// (UnityEngine.Animations.Rigging): constraints keep their weight and data; a job runs only when asked to,
// and then reads and writes the bound transforms directly (the stream is the scene itself here).
using UnityEngine.Animations.Rigging;

namespace UnityEngine.Animations
{
    // The pose data a job works on; the stand-in's jobs touch the scene's transforms instead.
    public struct AnimationStream
    {
    }

    public interface IAnimationJob
    {
        void ProcessAnimation(AnimationStream stream);

        void ProcessRootMotion(AnimationStream stream);
    }
}

namespace UnityEngine.Animations.Rigging
{
    public interface IWeightedAnimationJob : IAnimationJob
    {
        FloatProperty jobWeight { get; set; }
    }

    public interface IAnimationJobData
    {
        bool IsValid();

        void SetDefaultValues();
    }

    // Marks job-data fields whose scene values feed the job.
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SyncSceneToStreamAttribute : System.Attribute
    {
    }

    // A float the job reads from the stream: here the value it was given.
    public struct FloatProperty
    {
        public float value;

        public float Get(AnimationStream stream)
        {
            return value;
        }
    }

    public struct ReadWriteTransformHandle
    {
        private Transform m_Transform;

        public static ReadWriteTransformHandle Bind(Animator animator, Transform transform)
        {
            return new ReadWriteTransformHandle { m_Transform = transform };
        }

        public Vector3 GetLocalPosition(AnimationStream stream)
        {
            return m_Transform.localPosition;
        }

        public void SetLocalPosition(AnimationStream stream, Vector3 position)
        {
            m_Transform.localPosition = position;
        }
    }

    // Makes a constraint's job from its data, and tears it down.
    public abstract class AnimationJobBinder<TJob, TData>
        where TJob : struct, IWeightedAnimationJob
        where TData : struct, IAnimationJobData
    {
        public abstract TJob Create(Animator animator, ref TData data, Component component);

        public abstract void Destroy(TJob job);
    }

    public class RigConstraint<TJob, TData, TBinder> : MonoBehaviour
        where TJob : struct, IWeightedAnimationJob
        where TData : struct, IAnimationJobData
        where TBinder : AnimationJobBinder<TJob, TData>, new()
    {
        [SerializeField, Range(0f, 1f)] private float m_Weight = 1f;
        [SerializeField] private TData m_Data;

        private static readonly TBinder s_Binder = new TBinder();

        public float weight
        {
            get { return m_Weight; }
            set { m_Weight = Mathf.Clamp01(value); }
        }

        public ref TData data
        {
            get { return ref m_Data; }
        }

        // Runs the job once on the scene, as an animation frame would: bound with the current weight, processed,
        // torn down. Nothing calls it on its own.
        public void Evaluate(Animator animator)
        {
            if (!m_Data.IsValid())
            {
                return;
            }
            TJob job = s_Binder.Create(animator, ref m_Data, this);
            job.jobWeight = new FloatProperty { value = m_Weight };
            job.ProcessAnimation(new AnimationStream());
            s_Binder.Destroy(job);
        }
    }
}
