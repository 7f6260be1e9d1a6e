// Stands in for UnityEngine.Matrix4x4 (on top of System.Numerics).
using N = System.Numerics;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		N.Matrix4x4 n;

		Matrix4x4(N.Matrix4x4 n) { this.n = n; }


		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4(N.Matrix4x4.CreateScale(V(s))
			* N.Matrix4x4.CreateFromQuaternion(new N.Quaternion(q.x, q.y, q.z, q.w)) * N.Matrix4x4.CreateTranslation(V(pos)));

		public Matrix4x4 inverse { get { N.Matrix4x4 i; N.Matrix4x4.Invert(n, out i); return new Matrix4x4(i); } }

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(b.n * a.n);

		public Vector3 MultiplyPoint(Vector3 p)
		{
			N.Vector4 r = N.Vector4.Transform(new N.Vector4(V(p), 1), n);
			return new Vector3(r.X, r.Y, r.Z) / r.W;
		}

		static N.Vector3 V(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		static Vector3 V(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
	}
}
