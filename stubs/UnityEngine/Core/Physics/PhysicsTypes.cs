// Stand-in for UnityEngine (the Unity engine): Ray, RaycastHit, Collision, ForceMode, CollisionFlags.
namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        private readonly Collider _collider;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            _collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider
        {
            get { return _collider; }
        }

        public Transform transform
        {
            get { return _collider == null ? null : _collider.transform; }
        }

        public Vector3 point { get; set; }

        public float distance { get; set; }
    }

    public class Collision
    {
        private readonly Collider _collider;

        internal Collision(Collider collider)
        {
            _collider = collider;
        }

        public Collider collider
        {
            get { return _collider; }
        }

        public GameObject gameObject
        {
            get { return _collider.gameObject; }
        }

        public Transform transform
        {
            get { return _collider.transform; }
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}
