using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Precomputes a thrown object's path from this transform, one sample per timeStep: it falls under
/// gravity and bounces off the map and terrain until its bounces are used up, where the path ends
/// (finalNormal is that surface's normal). TrejectoryFollower plays it back.
/// </summary>
public class TrejectoryCalculator : MonoBehaviour
{
    public class TrejDataCol
    {
        public GameObject hitObject;
        public Vector3 point;
        public Vector3 normal;
    }

    public class TrejData
    {
        public Vector3 pos;
        // Null when the object hits nothing during this step.
        public TrejDataCol col;
    }

    public Vector3 localVelocity = new Vector3(0, 10, 10);
    public float timeStep = 0.02f;
    public float duration = 10f;
    public int bounces = 3;
    [Range(0, 1)]
    public float bounciness = 0.5f;

    public List<TrejData> data = new List<TrejData>();
    public Vector3 finalNormal = Vector3.up;

    private void Awake()
    {
        int mask = LayerMask.GetMask("Map", "Terrain");
        Vector3 pos = transform.position;
        Vector3 velocity = transform.TransformDirection(localVelocity);
        int bouncesLeft = bounces;
        data.Add(new TrejData { pos = pos });
        for (float t = 0; t < duration; t += timeStep)
        {
            velocity += Physics.gravity * timeStep;
            Vector3 step = velocity * timeStep;
            TrejData sample = new TrejData { pos = pos + step };
            if (Physics.Raycast(pos, step, out RaycastHit hit, step.magnitude, mask))
            {
                sample.pos = hit.point + hit.normal * 0.01f;
                sample.col = new TrejDataCol { hitObject = hit.collider.gameObject, point = hit.point, normal = hit.normal };
                velocity = Vector3.Reflect(velocity, hit.normal) * bounciness;
            }
            data.Add(sample);
            pos = sample.pos;
            if (sample.col != null && bouncesLeft-- == 0)
            {
                finalNormal = sample.col.normal;
                break;
            }
        }
    }

    /// <summary>
    /// The sample at that time, wrapping round after the last one (TrejectoryFollower reads a lower
    /// index than last frame as the end of a loop).
    /// </summary>
    public int GetPosID(float time)
    {
        return Mathf.FloorToInt(time / timeStep) % data.Count;
    }

    public TrejData GetPos(int id)
    {
        return data[id];
    }
}
