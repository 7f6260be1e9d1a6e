// Stands in for Unity's Mesh and MeshFilter: geometry arrays and sub-meshes, enough for CombineChildren.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		List<int[]> subs = new List<int[]> { new int[0] };

		public int subMeshCount
		{
			get { return subs.Count; }
			set { while (subs.Count < value) subs.Add(new int[0]); subs.RemoveRange(value, subs.Count - value); }
		}
		public int[] triangles
		{
			get { List<int> all = new List<int>(); subs.ForEach(all.AddRange); return all.ToArray(); }
			set { subs = new List<int[]> { value }; }
		}
		public int[] GetTriangles(int submesh) => (int[])subs[submesh].Clone();
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// This returns the shared mesh itself. Unity's getter hands back a copy made for this
		/// filter.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
}
