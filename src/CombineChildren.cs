using System;
using System.Collections;
using UnityEngine;

//
// This script combines child meshes into combined meshes, one per material.
// Attach it to a GameObject with children holding MeshFilter and MeshRenderer components.
// The script disables each child renderer. With a single material the combined mesh goes on this object,
// otherwise a new child is created for each material.
//
[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour
{
	public bool  generateTriangleStrips = true;
	
	
	// Use this for initialization
	void  Awake ()
	{
		// Get a list of all game objects with a mesh
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
		// Each child's localToWorld is multiplied by this matrix, so combined vertices end up in
		// this object's local space. The combined mesh is drawn here or under identity-transform
		// children.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		// Having found meshes and materials, make a hashtable with materials as keys
		for (int i = 0;i < filters.Length;i++)
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer  = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			
			// Children without an enabled renderer or a mesh are skipped and left visible; only
			// children that were combined get their renderer disabled.
			if (curRenderer  != null && curRenderer.enabled && instance.mesh != null) {
				instance.transform = myTransform * filter.transform.localToWorldMatrix;

				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// Extra materials reuse the last submesh: 3 materials on a 2-submesh mesh give
					// indices 0, 1, 1.
					instance.subMeshIndex = Math.Min(m, instance.mesh.subMeshCount - 1);

					// Keyed by shared material, so children sharing a material merge into one list
					// and one combined mesh.
					ArrayList objects = (ArrayList)materialToMesh[materials[m]];
					if (objects != null)
					{
						objects.Add(instance);
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
				
				curRenderer.enabled = false;
			}
		}
		
		foreach (DictionaryEntry de in materialToMesh)
		{
			// With no qualifying children the table is empty and nothing is created or changed.
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// We have a maximum of one material, so just attach the mesh to our own game object
			if (materialToMesh.Count == 1)
			{
				// Make sure we have a mesh filter & renderer
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
					
				MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
				meshFilter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			// We have multiple materials to take care of, build one mesh / gameobject for each material
			// and parent it to this object
			else
			{
				// Identity local transform keeps the mesh, already in this object's space, in
				// place.
				GameObject go = new GameObject("Combined mesh");
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter meshFilter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				meshFilter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
