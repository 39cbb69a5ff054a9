// A plain stand-in for the Unity engine, not the engine: box colliders, rigidbodies, raycasts and
// collision messages, as the scripts call them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class LayerMask {
        /// <summary>The index of a declared layer, or -1.</summary>
        public static int NameToLayer(string layerName) { return EngineLoop.layers.IndexOf(layerName); }
    }

    public class Collider : Component {
        internal override void Attach(GameObject owner) {
            base.Attach(owner);
            Physics.colliders.Add(this);
        }

        internal virtual Vector3 half { get { return Vector3.one * 0.5f; } }
    }

    /// <summary>A unit cube round its object unless sized.</summary>
    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box is axis-aligned, centred on the object's position and scaled by its own
        /// localScale only. In Unity a BoxCollider also follows its center, its rotation and the
        /// scale of its parents.
        /// </summary>
        internal override Vector3 half {
            get {
                Vector3 s = transform.localScale;
                return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            }
        }
    }

    /// <summary>
    /// A body here only marks its object for the overlap checks in Step; it has no velocity and no
    /// gravity. In Unity a Rigidbody falls under gravity unless it is kinematic or has gravity
    /// turned off.
    /// </summary>
    public class Rigidbody : Component {
        internal override void Attach(GameObject owner) {
            base.Attach(owner);
            Physics.bodies.Add(this);
        }
    }

    public class Collision {
        public readonly Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics {
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() {
            colliders.Clear();
            bodies.Clear();
            touching.Clear();
        }

        /// <summary>
        /// The nearest active collider on a layer in the mask that the ray meets within the distance;
        /// a collider holding the ray's origin (the caster's own) is ignored.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider collider in colliders) {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || !collider.gameObject.activeInHierarchy) {
                    continue;
                }
                Vector3 min = collider.transform.position - collider.half;
                Vector3 max = collider.transform.position + collider.half;
                float distance;
                if (Inside(ray.origin, min, max) || !Enter(ray, min, max, out distance) || distance > maxDistance) {
                    continue;
                }
                if (!found || distance < hitInfo.distance) {
                    found = true;
                    hitInfo = new RaycastHit { collider = collider, distance = distance };
                }
            }
            return found;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance) {
            float near = 0f;
            float far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++) {
                if (Math.Abs(d[i]) < 1e-8f) {
                    if (o[i] < lo[i] || o[i] > hi[i]) {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) {
                    return false;
                }
            }
            distance = near;
            return true;
        }

        /// <summary>OnCollisionEnter goes to both objects when a body starts to overlap another collider.</summary>
        internal static void Step() {
            foreach (Rigidbody body in bodies.ToArray()) {
                Collider own = body.GetComponent<Collider>();
                if (own == null) {
                    continue;
                }
                foreach (Collider other in colliders.ToArray()) {
                    if (other == own) {
                        continue;
                    }
                    bool overlap = own.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy && Overlap(own, other);
                    if (!overlap) {
                        touching.Remove((own, other));
                    } else if (touching.Add((own, other))) {
                        EngineLoop.SendToObject(other.gameObject, "OnCollisionEnter", new Collision(own));
                        EngineLoop.SendToObject(own.gameObject, "OnCollisionEnter", new Collision(other));
                    }
                }
            }
        }

        static bool Overlap(Collider a, Collider b) {
            Vector3 gap = a.transform.position - b.transform.position;
            Vector3 reach = a.half + b.half;
            return Math.Abs(gap.x) < reach.x - 1e-4f && Math.Abs(gap.y) < reach.y - 1e-4f && Math.Abs(gap.z) < reach.z - 1e-4f;
        }
    }
}
