// Stand-in for UnityEngine (the Unity engine): Rigidbody, moved by gravity and forces each frame, landing on the ground.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private HashSet<Collider> _contacts = new HashSet<Collider>();

        public bool isKinematic { get; set; }

        public float mass { get; set; } = 1f;

        public bool useGravity { get; set; } = true;

        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force * (Time.deltaTime / mass);
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.deltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public bool IsSleeping()
        {
            return velocity.sqrMagnitude < 1e-4f;
        }

        internal void Step(float deltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Physics.gravity * deltaTime;
            }
            var position = transform.position + velocity * deltaTime;
            var contacts = new HashSet<Collider>();
            if (position.y <= 0f && velocity.y <= 0f)
            {
                position.y = 0f;
                contacts.Add(Physics.Ground);
            }
            var own = GetComponent<Collider>();
            var size = own == null ? Vector3.one : own.bounds.size;
            var box = new Bounds(position + (own == null ? Vector3.zero : own.bounds.center - transform.position), size);
            foreach (var other in Physics.LiveColliders())
            {
                if (!other.isTrigger && !(other is TerrainCollider) && !(other is CharacterController) && other.transform.Root != transform.Root && box.Intersects(other.bounds))
                {
                    contacts.Add(other);
                }
            }
            if (contacts.Count > 0)
            {
                velocity = Vector3.zero;
                if (!contacts.Contains(Physics.Ground))
                {
                    position = transform.position;
                }
            }
            transform.position = position;
            var entered = new List<Collider>();
            foreach (var c in contacts)
            {
                if (!_contacts.Contains(c))
                {
                    entered.Add(c);
                }
            }
            _contacts = contacts;
            foreach (var c in entered)
            {
                Engine.SendToObject(gameObject, "OnCollisionEnter", new Collision(c));
                if (own != null && c.gameObject._live)
                {
                    Engine.SendToObject(c.gameObject, "OnCollisionEnter", new Collision(own));
                }
            }
        }
    }
}
