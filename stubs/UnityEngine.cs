// A plain stand-in of the Unity engine, not Unity itself: only the members that src/ and the example's
// host loop call. No renderer or sound is rebuilt: GUI.Box, GUIStyle.Draw, Gizmos' draws and
// AudioSource.PlayOneShot each write one line to the console. The host (example/ or a test) runs the
// frames and sets Time.deltaTime, Screen and Event.current. A transform keeps its own world position.
// Destroy acts at once, not at the frame's end; as in the engine, a component that Awake destroys still
// gets OnEnable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		// The loaded scene: its GameObjects and loose assets such as skins. A prefab is taken out of it.
		public static List<Object> scene = new List<Object>();

		public string name;
		bool destroyed;

		public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

		/// <summary>
		/// The copy keeps the original's name, where Unity appends "(Clone)"; the cast also means
		/// only a GameObject can be copied here, while Unity's Instantiate also accepts a single
		/// component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Wake();
			return copy;
		}

		/// <summary>
		/// Only the object's own components are marked destroyed: child GameObjects stay in the
		/// scene and OnDestroy is never sent, whereas Unity destroys the children too and calls
		/// OnDestroy.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
				foreach (Component component in gameObject.components) {
					if (component) component.Send("OnDisable");
					component.destroyed = true;
				}
			obj.destroyed = true;
			scene.Remove(obj);
		}

		// The stand-in never loads another scene, so every object already outlives a load.
		public static void DontDestroyOnLoad(Object target) {}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> all = new List<Object>();
			foreach (Object obj in scene) {
				all.Add(obj);
				if (obj is GameObject) all.AddRange(((GameObject)obj).components);
			}
			Object[] found = all.Where(obj => type.IsInstanceOfType(obj) && obj).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			found.CopyTo(typed, 0);
			return (Object[])typed;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)Attach(new Transform());
			scene.Add(this);
		}

		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }

		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws for a
		/// tag missing from its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return scene.OfType<GameObject>().Where(gameObject => gameObject.tag == tag).ToArray();
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(component => type.IsInstanceOfType(component) && component);
		}

		public Component AddComponent(string className) {
			return AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(className)).First(type => type != null));
		}

		public Component AddComponent(Type componentType) {
			foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null) AddComponent(required.type);
			Component added = Attach((Component)Activator.CreateInstance(componentType));
			added.Wake();
			return added;
		}

		Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Components are cloned member by member, so arrays and object references are shared with
		/// the original; Unity's Instantiate gives the copy its own serialized arrays and points
		/// references within the hierarchy at the new objects.
		/// </summary>
		internal GameObject Copy(Transform parent) {
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.parent = parent;
			foreach (Component component in components)
				if (!(component is Transform)) copy.Attach(component.Copy());
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Wake() {
			foreach (Component component in components.ToList()) component.Wake();
			foreach (Transform child in transform.children) child.gameObject.Wake();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }

		public Component GetComponent(Type type) {
			return gameObject.GetComponent(type);
		}

		public Component GetComponentInChildren(Type type) {
			Component found = GetComponent(type);
			foreach (Transform child in transform.children)
				if (!found) found = child.GetComponentInChildren(type);
			return found;
		}

		// Calls the message on this component where its class has it, as the engine does; the host's
		// frames call it too.
		public void Send(string message) {
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null) method.Invoke(this, null);
		}

		internal void Wake() {
			Send("Awake");
			Send("OnEnable");
		}

		internal virtual Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform FindChild(string name) {
			return children.FirstOrDefault(child => child.gameObject.name == name);
		}

		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		// Turns the forward axis towards the target: a turn about y, then a tilt about x.
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			double yaw = Math.Atan2(d.x, d.z) / 2, pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / 2;
			rotation = new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)),
				(float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// v + w t + u x t, where u is the vector part and t = 2 u x v.
		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			Vector3 u = new Vector3(rotation.x, rotation.y, rotation.z);
			Vector3 t = Cross(u, point) * 2;
			return point + t * rotation.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return string.Format("(x:{0:F0}, y:{1:F0}, width:{2:F0}, height:{3:F0})", x, y, width, height); }
	}

	public class RectOffset {
		public int left, right, top, bottom;
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0f, Math.Min(1f, t)); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Screen {
		public static int width, height;
	}

	public enum EventType { Layout, Repaint }

	public class Event {
		public static Event current;
		public EventType type;
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle(), box = new GUIStyle();
		public GUISkin() { scene.Add(this); }
	}

	public class GUIStyle {
		public RectOffset border = new RectOffset();

		// 8 pixels a character and 16 a line of text; an image adds its width and may raise the height.
		public Vector2 CalcSize(GUIContent content) {
			Vector2 size = new Vector2(8 * (content.text ?? "").Length, 16);
			if (content.image != null) {
				size.x += content.image.width;
				size.y = Math.Max(size.y, content.image.height);
			}
			return size;
		}

		public void Draw(Rect position, GUIContent content, int controlID) {
			Console.WriteLine("GUIStyle.Draw \"{0}\"{1} at {2}", content.text, content.image != null ? " with " + content.image.name : "", position);
		}
	}

	public class GUIContent {
		public string text;
		public Texture image;
		public GUIContent() {}
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUI {
		public static void Box(Rect position, string text, GUIStyle style) {
			Console.WriteLine("GUI.Box \"{0}\" at {1}", text, position);
		}
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("AudioSource on {0} plays {1}", gameObject.name, clip.name);
		}
	}

	public enum WrapMode { Default, Loop }

	public class AnimationState {
		public float speed = 1;
		public bool enabled;
	}

	public class Animation : Behaviour {
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Any name gets a new state on first read, whereas Unity returns null for a clip the
		/// component does not have.
		/// </summary>
		public AnimationState this[string name] {
			get {
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		/// <summary>
		/// This only enables the named state and leaves the others enabled, whereas Unity's Play by
		/// default stops the other animations in the same layer.
		/// </summary>
		public void Play(string animation) {
			this[animation].enabled = true;
		}

		// States are play time values, not saved ones, so a copy starts with none.
		internal override Component Copy() {
			Animation copy = (Animation)base.Copy();
			copy.states = new Dictionary<string, AnimationState>();
			return copy;
		}
	}

	public static class Gizmos {
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) {
			Console.WriteLine("Gizmos sphere at {0} radius {1}", center, radius);
		}

		public static void DrawLine(Vector3 from, Vector3 to) {
			Console.WriteLine("Gizmos line from {0} to {1}", from, to);
		}
	}

	public class Material : Object {}

	public class Renderer : Component {
		/// <summary>
		/// This is a plain field, so reading it gives back the assigned Material itself, whereas
		/// Unity's Renderer.material hands out a per-renderer instance of the shared material.
		/// </summary>
		public Material material;
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) { return values.ContainsKey(key) ? values[key] : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
