// Stand-in for UnityEngine (the Unity engine): Matrix4x4 (affine transforms, column vectors as in Unity).
using N = System.Numerics;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        // System.Numerics works with row vectors, so this holds the transpose of Unity's matrix.
        private N.Matrix4x4 _m;

        private Matrix4x4(N.Matrix4x4 m)
        {
            _m = m;
        }

        public static Matrix4x4 identity => new Matrix4x4(N.Matrix4x4.Identity);

        public Matrix4x4 inverse => N.Matrix4x4.Invert(_m, out N.Matrix4x4 inv) ? new Matrix4x4(inv) : new Matrix4x4(default);

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            return new Matrix4x4(N.Matrix4x4.CreateScale(s.x, s.y, s.z)
                * N.Matrix4x4.CreateFromQuaternion(new N.Quaternion(q.x, q.y, q.z, q.w))
                * N.Matrix4x4.CreateTranslation(pos.x, pos.y, pos.z));
        }

        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            N.Vector3 v = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), _m);
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs) => new Matrix4x4(rhs._m * lhs._m);
    }
}
