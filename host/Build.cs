// Host helpers that build scene objects the way the Unity editor would hold them.
using UnityEngine;

public static class Build
{
	public static GameObject Obj(string name, Transform parent, Vector3 localPos)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		go.transform.localPosition = localPos;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static GameObject Box(string name, Transform parent, Vector3 localPos, Vector3 size)
	{
		GameObject go = Obj(name, parent, localPos);
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	public static UIButton Button(string name, Transform parent, Vector3 localPos, MonoBehaviour target, string method)
	{
		UIButton b = Control<UIButton>(name, parent, localPos);
		b.scriptWithMethodToInvoke = target;
		b.methodToInvoke = method;
		return b;
	}

	// any EZ control: a box with a collider so UIManager's raycast finds it
	public static T Control<T>(string name, Transform parent, Vector3 localPos) where T : Component
	{
		T c = Box(name, parent, localPos, new Vector3(120, 70, 1)).AddComponent<T>();
		SpriteRoot s = c as SpriteRoot;
		if (s != null)
		{
			s.SetSize(120, 70);
		}
		return c;
	}

	public static SpriteText Text(string name, Transform parent, Vector3 localPos, string text)
	{
		GameObject go = Obj(name, parent, localPos);
		go.AddComponent<MeshRenderer>();
		SpriteText t = go.AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}

	public static AudioSource Sound(GameObject go, string clip, float length)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.playOnAwake = false;
		a.clip = new AudioClip(clip, length);
		return a;
	}

	public static Camera Cam(string name, Transform parent, Vector3 localPos, float orthoSize)
	{
		Camera c = Obj(name, parent, localPos).AddComponent<Camera>();
		if (orthoSize > 0)
		{
			c.orthographic = true;
			c.orthographicSize = orthoSize;
		}
		return c;
	}

	// A UI root far from the 3D world, seen by its own orthographic camera, which the scene's UIManager casts its rays from.
	public static Camera UI(string name, string camera, Vector3 position, float cameraZ, float orthoSize)
	{
		Transform root = Obj(name, null, position).transform;
		Camera cam = Cam(camera, root, new Vector3(0, 0, cameraZ), orthoSize);
		Add<GuiCameraRescale>(cam.gameObject);
		UIManager um = Add<UIManager>(Obj("UIManager", root, Vector3.zero));
		um.rayCamera = cam;
		EZCameraSettings cs = new EZCameraSettings();
		cs.camera = cam;
		um.uiCameras = new EZCameraSettings[] { cs };
		return cam;
	}
}
