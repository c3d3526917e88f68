// Stand-in for UnityEngine (the Unity engine): Physics, a flat ground at y = 0, box colliders, raycasts (hitting triggers, not layer 2 "Ignore Raycast") and triggers.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static GameObject _terrain;
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static Collider Ground
        {
            get
            {
                if (_terrain == null)
                {
                    _terrain = new GameObject("Terrain", false);
                    _terrain.Attach(typeof(TerrainCollider));
                }
                return _terrain.GetComponent<Collider>();
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>
        /// Colliders are tested by their axis-aligned world bounds, not by their real shapes as in
        /// Unity. The terrain counts only as the plane y = 0, which a ray that starts below it or
        /// does not point down never hits.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            Collider hit = null;
            foreach (var c in LiveColliders())
            {
                if (c.gameObject.layer != 2 && !(c is TerrainCollider) && HitBox(ray, c.bounds, out var distance) && distance <= best)
                {
                    best = distance;
                    hit = c;
                }
            }
            if (ray.direction.y < 0f && ray.origin.y >= 0f && ray.origin.y / -ray.direction.y <= best)
            {
                best = ray.origin.y / -ray.direction.y;
                hit = Ground;
            }
            if (hit == null)
            {
                return false;
            }
            hitInfo = new RaycastHit(hit, ray.GetPoint(best), best);
            return true;
        }

        private static bool HitBox(Ray ray, Bounds box, out float distance)
        {
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float origin = ray.origin[i];
                float direction = ray.direction[i];
                float min = box.center[i] - box.size[i] / 2f;
                float max = box.center[i] + box.size[i] / 2f;
                if (System.Math.Abs(direction) < 1e-8f)
                {
                    if (origin < min || origin > max)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min - origin) / direction;
                float t2 = (max - origin) / direction;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f;
        }

        internal static Collider[] LiveColliders()
        {
            return System.Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled);
        }

        internal static void StepBodies(float deltaTime)
        {
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go.activeInHierarchy && go.GetComponent<Rigidbody>() is Rigidbody body)
                {
                    body.Step(deltaTime);
                }
            }
        }

        /// <summary>
        /// Only enter and exit messages are sent, once per call; unlike Unity, OnTriggerStay never
        /// is.
        /// </summary>
        internal static void CheckTriggers()
        {
            var colliders = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var trigger in colliders)
            {
                if (!trigger.isTrigger)
                {
                    continue;
                }
                foreach (var other in colliders)
                {
                    if (other.gameObject == trigger.gameObject || (other.isTrigger && other.GetInstanceID() < trigger.GetInstanceID())
                        || !Overlap(trigger, other) || !(Moves(trigger) || Moves(other)))
                    {
                        continue;
                    }
                    now.Add((trigger, other));
                    if (!_touching.Contains((trigger, other)))
                    {
                        Engine.SendToObject(trigger.gameObject, "OnTriggerEnter", other);
                        Engine.SendToObject(other.gameObject, "OnTriggerEnter", trigger);
                    }
                }
            }
            foreach (var (trigger, other) in _touching)
            {
                if (!now.Contains((trigger, other)))
                {
                    Engine.SendToObject(trigger.gameObject, "OnTriggerExit", other);
                    Engine.SendToObject(other.gameObject, "OnTriggerExit", trigger);
                }
            }
            _touching = now;
        }

        /// <summary>
        /// A CharacterController overlaps only when its position lies in the trigger's bounds,
        /// unlike Unity, which tests its capsule.
        /// </summary>
        private static bool Overlap(Collider trigger, Collider other)
        {
            return other is CharacterController
                ? trigger.bounds.Contains(other.transform.position)
                : trigger.bounds.Intersects(other.bounds);
        }

        private static bool Moves(Collider c)
        {
            for (var t = c.transform; t != null; t = t._parent)
            {
                if (t.GetComponent<Rigidbody>() != null || t.GetComponent<CharacterController>() != null)
                {
                    return true;
                }
            }
            return false;
        }

        internal static void Clear()
        {
            _terrain = null;
            _touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
