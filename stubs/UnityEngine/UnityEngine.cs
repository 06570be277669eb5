// Stand-in for the Unity 4 engine (UnityEngine), which can't be had here: only the members that the
// scripts in src/ call, plus what the example host needs to play the engine's part. No renderer,
// physics or scene files: the host builds the scenes, runs the frames and sets the input.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		public static implicit operator bool(Object o) => (object)o != null;
	}

	public class GameObject : Object {
		// The current scene's objects; Application.LoadLevel drops them.
		public static List<GameObject> scene = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public GameObject(string name) { this.name = name; scene.Add(this); AddComponent<Transform>(); }
		public void SetActive(bool value) => activeSelf = value;
		public Transform transform => GetComponent<Transform>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public static GameObject FindWithTag(string tag) => scene.Find(g => g.activeSelf && g.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.components.Find(c => c.GetType().Name == type);
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		// The running coroutines; the host resumes them once a frame.
		public static List<IEnumerator> routines = new List<IEnumerator>();
		public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) routines.Add(routine); }
	}

	public class Transform : Component {}
	public class Collider : Component {}
	public class Rigidbody : Component { public bool isKinematic; }
	public class Camera : Behaviour {
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}
	public class Texture2D : Object { public int width, height; }
	public class Sprite : Object {}
	public struct RaycastHit {}

	public class RequireComponent : Attribute { public RequireComponent(Type type) {} }
	public class HideInInspector : Attribute {}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class PlayerPrefs {
		// Kept in memory only; the host prints them.
		public static SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }

	public static class Application {
		public static int loadedLevel;
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		// Set by the host, which builds scene n in place of Unity's scene files.
		public static Action<int> sceneBuilder;
		public static void LoadLevel(int index) {
			GameObject.scene.Clear();
			MonoBehaviour.routines.Clear();
			loadedLevel = index;
			sceneBuilder(index);
		}
	}

	public static class Time { public static float timeScale = 1; }
	public static class Screen { public static int width, height; }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch { public Vector2 position; public TouchPhase phase; public int fingerId; }

	// Set by the host from the lines it reads.
	public static class Input {
		public static float horizontal;
		public static bool mouseButtonDown, mouseButton, mouseButtonUp;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
		public static bool GetMouseButton(int button) => button == 0 && mouseButton;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Resources {
		// Reads Resources/<path>.png beside the program; the texture's size comes from the PNG header.
		public static Object Load(string path, Type systemTypeInstance) {
			byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"));
			return new Texture2D { width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
		}
	}

	// No renderer: drawing records the angle the last texture was drawn at, for the host to print.
	public static class GUI {
		public static Color32 color;
		public static int depth;
		public static float? drawnAngle;
		public static void DrawTexture(Rect position, Texture2D image) => drawnAngle = GUIUtility.angle;
	}

	public static class GUIUtility {
		public static float angle;
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUIUtility.angle = angle;
	}
}
