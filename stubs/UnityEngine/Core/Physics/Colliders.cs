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
            // Colliders other than BoxCollider report a unit box at the position here, not their
            // real shape as in Unity.
            return new Bounds(transform.position, Vector3.one);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        // Encloses the box's eight corners as the transform turns and scales them.
        internal override Bounds Box()
        {
            var matrix = transform.localToWorldMatrix;
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (var corner = 0; corner < 8; corner++)
            {
                var point = matrix.MultiplyPoint3x4(center + new Vector3(((corner & 1) - 0.5f) * size.x, ((corner >> 1 & 1) - 0.5f) * size.y, ((corner >> 2) - 0.5f) * size.z));
                lo = new Vector3(System.Math.Min(lo.x, point.x), System.Math.Min(lo.y, point.y), System.Math.Min(lo.z, point.z));
                hi = new Vector3(System.Math.Max(hi.x, point.x), System.Math.Max(hi.y, point.y), System.Math.Max(hi.z, point.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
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
            // Only a ground plane at y = 0 stops the motion here; other colliders are ignored,
            // unlike Unity.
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
