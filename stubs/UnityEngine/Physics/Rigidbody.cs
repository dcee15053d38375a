// Stand-in for the engine's Rigidbody (UnityEngine): a body whose velocity and angular velocity
// are integrated at each fixed step by Physics.Simulate (gravity, drag, forces, torques).
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public float maxAngularVelocity = 7f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>
        /// The centre of mass stays at the origin until a script sets it, unlike Unity, which
        /// computes it from the attached colliders until then.
        /// </summary>
        private Vector3 m_CenterOfMass;

        // Linear and angular velocity changes gathered since the last step (force / mass * dt etc.
        // are folded in when the step runs).
        private Vector3 forceAccel;
        private Vector3 forceDeltaV;
        private Vector3 torqueAccel;
        private Vector3 torqueDeltaW;
        private Vector3 torqueForce;
        private Vector3 torqueImpulse;

        // Local to the body (position and rotation, no scale); the origin unless set.
        public Vector3 centerOfMass
        {
            get { return m_CenterOfMass; }
            set { m_CenterOfMass = value; }
        }

        public Vector3 worldCenterOfMass
        {
            get { return transform.position + transform.rotation * m_CenterOfMass; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            // This moves the transform at once, unlike Unity, where a position set on the body
            // reaches the transform only after the next physics step.
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: forceAccel += force / mass; break;
                case ForceMode.Acceleration: forceAccel += force; break;
                case ForceMode.Impulse: forceDeltaV += force / mass; break;
                default: forceDeltaV += force; break;
            }
        }

        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: torqueForce += torque; break;
                case ForceMode.Acceleration: torqueAccel += torque; break;
                case ForceMode.Impulse: torqueImpulse += torque; break;
                default: torqueDeltaW += torque; break;
            }
        }

        // A force at a point also turns the body about its centre of mass.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        // Principal moments from the bounds of this body's colliders as a solid box (a sphere of
        // radius 0.5 when it has none), taken along the world axes.
        private Vector3 Inertia()
        {
            Bounds b = default(Bounds);
            bool any = false;
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                if (c.attachedRigidbody != this)
                {
                    continue;
                }
                if (!any)
                {
                    b = c.bounds;
                    any = true;
                }
                else
                {
                    b.Encapsulate(c.bounds);
                }
            }
            if (!any)
            {
                float s = 0.4f * mass * 0.25f;
                return new Vector3(s, s, s);
            }
            Vector3 e = b.size;
            float k = mass / 12f;
            // Unity instead derives the inertia tensor from the colliders' actual shapes in the
            // body's local frame, with a separate tensor rotation, rather than from a box of the
            // world-axis bounds.
            Vector3 inertia = new Vector3(k * (e.y * e.y + e.z * e.z), k * (e.x * e.x + e.z * e.z), k * (e.x * e.x + e.y * e.y));
            return Vector3.Max(inertia, new Vector3(1e-4f, 1e-4f, 1e-4f));
        }

        internal void Step(float dt, Vector3 gravity)
        {
            if (isKinematic)
            {
                ClearForces();
                return;
            }
            Vector3 acc = forceAccel + (useGravity ? gravity : Vector3.zero);
            velocity += acc * dt + forceDeltaV;
            if (torqueForce != Vector3.zero || torqueImpulse != Vector3.zero)
            {
                Vector3 inertia = Inertia();
                Vector3 inv = new Vector3(1f / inertia.x, 1f / inertia.y, 1f / inertia.z);
                angularVelocity += Vector3.Scale(torqueForce, inv) * dt + Vector3.Scale(torqueImpulse, inv);
            }
            angularVelocity += torqueAccel * dt + torqueDeltaW;
            ClearForces();

            velocity *= 1f / (1f + drag * dt);
            angularVelocity *= 1f / (1f + angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }

            // Move the centre of mass, turn about it, then place the transform.
            Quaternion rot = transform.rotation;
            Vector3 com = transform.position + rot * m_CenterOfMass + velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0f)
            {
                rot = Quaternion.Normalize(Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * rot);
                transform.rotation = rot;
            }
            transform.position = com - rot * m_CenterOfMass;
        }

        private void ClearForces()
        {
            forceAccel = Vector3.zero;
            forceDeltaV = Vector3.zero;
            torqueAccel = Vector3.zero;
            torqueDeltaW = Vector3.zero;
            torqueForce = Vector3.zero;
            torqueImpulse = Vector3.zero;
        }
    }
}
