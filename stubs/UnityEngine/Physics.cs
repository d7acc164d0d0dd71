// Stand-in for the Unity engine's physics: Rigidbody, ConstantForce, BoxCollider (axis-aligned
// boxes), Physics.Raycast and trigger entry. Not Unity's code; no rotation is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        internal Vector3 force, torque;

        public void AddForce(Vector3 force) => this.force += force;
        public void AddTorque(Vector3 torque) => this.torque += torque;
    }

    public sealed class ConstantForce : Behaviour
    {
        public Vector3 force;
    }

    public class Collider : Component { }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 Min => transform.position - size / 2;
        internal Vector3 Max => transform.position + size / 2;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes()
        {
            var boxes = new List<BoxCollider>();
            foreach (var c in Engine.components)
                if (c is BoxCollider box && box && box.gameObject.activeInHierarchy) boxes.Add(box);
            return boxes;
        }

        // The nearest box the ray enters within maxDistance, triggers included.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var box in Boxes())
            {
                // Here a ray that starts inside a box hits it at distance 0, and the direction is
                // not normalized, so distances scale with its length; Unity ignores colliders that
                // contain the origin and measures along a unit direction.
                float near = 0, far = best;
                Vector3 min = box.Min, max = box.Max;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    if (d == 0) { miss = o < min[axis] || o > max[axis]; continue; }
                    float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || hitInfo.collider != null && near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = box };
            }
            return hitInfo.collider != null;
        }

        // One fixed step: forces, gravity and velocity move the bodies; a moving body's box that
        // starts to overlap a trigger sends OnTriggerEnter to both objects' scripts.
        internal static void Step(float dt)
        {
            foreach (var c in Engine.components.ToArray())
            {
                if (!(c is Rigidbody body) || !body || !body.gameObject.activeInHierarchy || body.isKinematic) continue;
                var constant = body.GetComponent<ConstantForce>();
                var force = body.force + (constant && constant.enabled ? constant.force : Vector3.zero);
                // Forces act as accelerations here, as for a mass of 1, and gravity pulls every
                // non-kinematic body; Unity divides force by the body's mass and skips gravity
                // when useGravity is off.
                body.velocity += (force + gravity) * dt;
                body.transform.position += body.velocity * dt;
                body.angularVelocity += body.torque * dt;
                body.force = body.torque = Vector3.zero;
            }
            // Solid boxes never push bodies apart here, and no OnTriggerStay or OnTriggerExit is
            // sent, unlike Unity.
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var trigger in boxes)
            {
                if (!trigger.isTrigger) continue;
                foreach (var box in boxes)
                {
                    if (box.gameObject == trigger.gameObject || !box.GetComponent<Rigidbody>() || !Overlap(trigger, box)) continue;
                    now.Add((trigger, box));
                    if (touching.Contains((trigger, box))) continue;
                    Engine.SendTo(trigger.gameObject, "OnTriggerEnter", box);
                    Engine.SendTo(box.gameObject, "OnTriggerEnter", trigger);
                }
            }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            for (int axis = 0; axis < 3; axis++)
                if (aMax[axis] < bMin[axis] || bMax[axis] < aMin[axis]) return false;
            return true;
        }
    }
}
