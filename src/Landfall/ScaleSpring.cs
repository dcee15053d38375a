/*
 * Spring that eases a transform's local scale toward a target each time Update is called.
 * Initialize must be called first, because Update uses the stored transform; Reset does nothing
 * until then.
 */
using System;
using UnityEngine;

namespace Landfall
{
    [System.Serializable]
    public class ScaleSpring
    {
        private Vector3 m_velocity;
        private Transform m_transform;
        private bool m_useTimeScale;
        
        [SerializeField] public float Spring = 10;
        [SerializeField] public float Drag = 1;
        
        private bool initialized;
        
        public void Initialize(Transform transform, bool useTimeScale)
        {
            initialized = true;
            m_transform = transform;
            m_useTimeScale = useTimeScale;
        }

        public void Update(Vector3 target)
        {
            Vector3 scale = m_transform.localScale;
            
            // FRILerp blends the velocity, using Drag, toward the gap times Spring; scale 1,
            // target 2 and Spring 10 pull the velocity toward 10 per axis.
            m_velocity = FRILerp.Lerp(m_velocity, (target - scale) * Spring, Drag, m_useTimeScale);
                
            scale += m_velocity * (m_useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime);
            
            m_transform.localScale = scale;
        }

        public void AddForce(float force)
        {
            // The same push goes on every axis.
            m_velocity += Vector3.one * force;
        }
        
        public void Reset(Vector3 scale)
        {
            if (initialized)
            {
                m_velocity = Vector3.zero;
                
                m_transform.localScale = scale;
            }
        }
    }
}
