/*
 * Moves an object along the precomputed samples of a TrejectoryCalculator, driven by elapsed time.
 * Each Update optionally turns the object toward its motion, advances currentTime, maps it to a
 * sample index with GetPosID and snaps to that sample. It then rolls the object by the distance it
 * moved. If any sample passed since the last frame records a hit, every particle instance is
 * placed at the hit and played, and bounceEvent fires. When a non-looping follower reaches the
 * end, it lands on the last sample, aligns to finalNormal and disables itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TrejectoryFollower : MonoBehaviour
{
    public bool playOnAwake = true;
    public bool loop = true;
    /// <summary>
    /// Set in Start when playOnAwake is on, or later by Play. Update does nothing until it is set.
    /// </summary>
    private bool isPlaying = false;
    public FollowerLerping lerping;
    public TrejectoryCalculator target;
    public List<PartInstance> partInstance;

    public UnityEvent bounceEvent;

    /// <summary>
    /// Playback time in seconds passed to GetPosID. It is never reset in this class.
    /// </summary>
    public float currentTime = 0;
    private int currentPosID;
    /// <summary>
    /// Sample index reached on the previous frame. The samples after it, up to currentPosID, are
    /// scanned for hits.
    /// </summary>
    private int lastPosID;
    private float totalSequenceTime;
    private int lastSequenceID;
    private Vector3 lastPos;

    /// <summary>
    /// Optional turning of the follower toward its direction of travel, set up in the inspector.
    /// </summary>
    [System.Serializable]
    public class FollowerLerping
    {
        public bool isActive;
        public float lerpSpeed = 3;

        private Vector3 lastPos;
        private Vector3 delta;

        internal void DoLerping(GameObject follower)
        {
            if (!isActive) return;
            
            Vector3 speed = (follower.transform.position - lastPos);
            // When the object moved less than 0.01 units, the last direction is kept but its
            // vertical part is dropped, so a stopped object levels out. For example, delta (1,1,0)
            // becomes (1,0,0) at rest.
            if (speed.magnitude > 0.01f)
            {
                delta = speed;
            }
            else
            {
                delta.y = 0;
            }

            // Skips turning when there is no usable direction, since LookRotation of a zero vector
            // gives no valid rotation.
            if (delta.magnitude > 0.01f)
            {
                // Each frame covers lerpSpeed × deltaTime of the remaining angle. For example, 3 ×
                // 0.016 = 0.048.
                follower.transform.rotation = Quaternion.Lerp(follower.transform.rotation, Quaternion.LookRotation(delta.normalized), lerpSpeed * Time.deltaTime);
            }
            lastPos = follower.transform.position;
        }
    }

    [System.Serializable]
    public class PartInstance
    {
        public Transform root;
        public ParticleSystem[] parts;
        public UnityEvent playEvent;
    }

    private void Start()
    {
        // Seeds lastPos so the first frame's roll uses the real displacement.
        lastPos = transform.position;
        if(playOnAwake) isPlaying = true;
    }

    private void Update()
    {
        if (!isPlaying) return;
        // Runs before the move, so the turn uses the displacement from the previous frame.
        lerping.DoLerping(gameObject);
        
        currentTime += Time.deltaTime;
        FollowPath(target, currentTime);
        Vector3 speed = transform.position - lastPos;
        // Rolls the object around the world axis sideways to its motion, 100 degrees per unit
        // moved, so 0.05 units gives 5 degrees. FollowPath may disable the component in this
        // frame, and then there is no roll.
        if (enabled) transform.rotation = Quaternion.AngleAxis(100.0f * speed.magnitude, Vector3.Cross(Vector3.up, speed)) * transform.rotation;
        lastPos = transform.position;
    }
    
    void FollowPath(TrejectoryCalculator target, float time)
    {
        currentPosID = target.GetPosID(time);
        // Counts the samples passed this frame. For example, going from 4 to 7 checks samples 5, 6
        // and 7. If the index went backwards the count is zero or less, and no hits are checked.
        var diff = currentPosID - lastPosID;
        
        TrejectoryCalculator.TrejDataCol col = null;
        
        for (int i = 0; i < diff; i++)
        {
            
            int id = lastPosID + i + 1;
            if (id < target.data.Count)
            {
                if ( target.data[id].col != null && target.data[id].col.hitObject)
                {
                    col = target.data[id].col;
                    // Only the first hit among the passed samples is used, so there is at most one
                    // bounce per frame.
                    break;
                }
            }
        }

        if (col != null)
        {
            for (int i = 0; i < partInstance.Count; i++)
            {
                partInstance[i].playEvent.Invoke();
                partInstance[i].root.transform.position = col.point;
                // Every instance goes to the same point and faces along the surface normal.
                partInstance[i].root.transform.rotation = Quaternion.LookRotation(col.normal);
                for (int f = 0; f < partInstance[i].parts.Length; f++)
                {
                    partInstance[i].parts[f]?.Play();
                }
            }
            
            bounceEvent.Invoke();
        }

        // The end is reached when the index went backwards or hit the last sample. A looping
        // follower falls through and keeps following.
        if (lastPosID > currentPosID || currentPosID >= target.data.Count - 1)
        {
            if (!loop)
            {
                var targetNormal = target.finalNormal;
                // Up follows the landing normal, and forward lies across it, horizontal.
                transform.rotation = Quaternion.LookRotation(Vector3.Cross(targetNormal, Vector3.up), targetNormal);
                transform.position = target.GetPos(target.data.Count - 1).pos;
                // Disabling stops further Updates, and the enabled check in Update also skips this
                // frame's roll.
                enabled = false;
                return;
            }
        }
        transform.position = target.GetPos(currentPosID).pos;
        lastPosID = currentPosID;
    }

    public void Play()
    {
        // Only starts playback; it keeps currentTime and the last index.
        isPlaying = true;
    }
}
