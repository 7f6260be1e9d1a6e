// Stands in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return par is null ? lp : par.TransformPoint(lp); }
			set { lp = par is null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par is null ? lr : par.rotation * lr; }
			set { lr = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return par is null ? ls : Vector3.Scale(par.lossyScale, ls); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent
		{
			get { return par; }
			set { SetParent(value); }
		}
		void SetParent(Transform p)
		{
			if (par == p)
				return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (par is object)
				par.kids.Remove(this);
			par = p;
			if (p is object)
				p.kids.Add(this);
			position = wp;
			rotation = wr;
			if (p is object)
			{
				Vector3 s = p.lossyScale;
				ls = new Vector3(s.x == 0 ? ws.x : ws.x / s.x, s.y == 0 ? ws.y : ws.y / s.y, s.z == 0 ? ws.z : ws.z / s.z);
			}
			else
				ls = ws;
			if (p is object && p.go.asset)
				Engine.MakePrefab(go);
			go.Refresh();
		}
		public Transform root { get { return par is null ? this : par.root; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		public Transform FindChild(string name) { return Find(name); }
		/// <summary>
		/// Only direct children with exactly this name; Unity's Find also follows paths such as
		/// "a/b".
		/// </summary>
		public Transform Find(string name) { return kids.Find(k => k.name == name); }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = lp + lr * Vector3.Scale(ls, p);
			return par is null ? r : par.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(lr) * ((par is null ? p : par.InverseTransformPoint(p)) - lp);
			return new Vector3(ls.x == 0 ? 0 : q.x / ls.x, ls.y == 0 ? 0 : q.y / ls.y, ls.z == 0 ? 0 : q.z / ls.z);
		}
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls);
				return par is null ? m : par.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		// this object and its descendants, parents first; inactive branches only when asked
		internal void Collect(List<GameObject> all, bool includeInactive)
		{
			if (!includeInactive && !go.act)
				return;
			all.Add(go);
			foreach (Transform k in kids)
				k.Collect(all, includeInactive);
		}
	}
}
