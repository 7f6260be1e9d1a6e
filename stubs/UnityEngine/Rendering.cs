// Stands in for Unity's rendering state: Renderer, MeshRenderer, Material, Shader, Skybox, Texture2D.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material[] sharedMaterials { get { return mats; } }
		public Material material { get { return materials[0]; } set { sharedMaterial = value; } }

		// the first read gives this renderer its own copies, as Unity does
		public Material[] materials
		{
			get
			{
				if (mats.Length == 0)
				{
					mats = new[] { new Material(Shader.Find("Diffuse")) { name = "Default-Material" } };
				}
				for (int i = 0; i < mats.Length; i++)
				{
					if (mats[i] != null && mats[i].owner != this)
					{
						mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
					}
				}
				return mats;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		internal Renderer owner;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material m)
		{
			name = m.name;
			color = m.color;
			shader = m.shader;
			offsets = new Dictionary<string, Vector2>(m.offsets);
		}

		public Vector2 GetTextureOffset(string property) { Vector2 v; offsets.TryGetValue(property, out v); return v; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, made on the first request; Unity's Shader.Find gives
			// null for a shader it cannot find.
			if (!found.TryGetValue(name, out s) || s == null)
			{
				found[name] = s = new Shader { name = name };
			}
			return s;
		}
	}

	public sealed class Skybox : Behaviour
	{
		public Material material;
	}

	public sealed class Texture2D : Object
	{
	}
}
