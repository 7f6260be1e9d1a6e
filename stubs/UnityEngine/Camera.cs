// Stands in for UnityEngine.Camera: projection settings and screen/world conversions for a 1280x720 screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f;
		public bool orthographic;

		public bool isOrthoGraphic { get { return orthographic; } }
		/// <summary>
		/// Read-only here and always the screen's ratio; Unity's camera also lets aspect be set.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Active<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Camera c in Engine.Active<Camera>())
					if (c.enabled)
						r.Add(c);
				return r.ToArray();
			}
		}

		// half extents of the view at distance 1 (perspective) or in world units (orthographic)
		Vector2 Half
		{
			get
			{
				float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180);
				return new Vector2(h * aspect, h);
			}
		}
		Vector3 Local(Vector3 screen, float z)
		{
			Vector2 h = Half;
			float k = orthographic ? 1 : z;
			return new Vector3((screen.x / Screen.width * 2 - 1) * h.x * k, (screen.y / Screen.height * 2 - 1) * h.y * k, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Quaternion r = transform.rotation;
			Vector3 near = Local(position, nearClipPlane);
			Vector3 dir = orthographic ? Vector3.forward : near;
			return new Ray(transform.position + r * near, (r * dir).normalized);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * Local(position, position.z); }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 h = Half;
			float k = orthographic || l.z == 0 ? 1 : l.z;
			return new Vector3((l.x / k / h.x + 1) * 0.5f * Screen.width, (l.y / k / h.y + 1) * 0.5f * Screen.height, l.z);
		}
	}
}
