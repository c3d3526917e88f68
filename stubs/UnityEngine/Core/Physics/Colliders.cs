// Stand-in for UnityEngine (the Unity engine): Collider, BoxCollider, TerrainCollider, CharacterController.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get { return Box(); }
        }

        internal virtual Bounds Box()
        {
            return new Bounds(transform.position, Vector3.one);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds Box()
        {
            return new Bounds(transform.TransformPoint(center), size);
        }
    }

    public class TerrainCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        private bool _isGrounded;

        public bool isGrounded
        {
            get { return _isGrounded; }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            var position = transform.position + motion;
            _isGrounded = position.y <= 0f;
            if (_isGrounded)
            {
                position.y = 0f;
            }
            transform.position = position;
            return _isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }
}
