// Stand-in for the Unity engine (not Unity): the objects, components and behaviours the scripts use,
// and the frame loop the engine runs. A host drives it with Engine.Frame and Engine.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Copies a GameObject's hierarchy, tags and component types into the scene as "NAME(Clone)".
		public static Object Instantiate(Object original) {
			GameObject copy = ((GameObject)original).copy(null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) {
			if (obj != null) Engine.destroyed.Add(obj);
		}
	}

	public sealed class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) {}

		// A prefab (live false) is not part of the scene.
		internal GameObject(string name, bool live) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			if (live) scene.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		// This object first, then its active children, depth first; nothing when inactive.
		public T[] GetComponentsInChildren<T>() where T : Component {
			if (!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) { return scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject Find(string name) { return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		// Calls the method, private too, on every behaviour of this object.
		public void SendMessage(string methodName) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.call(methodName);
		}

		internal GameObject copy(Transform parent) {
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			foreach (Component component in components.Where(c => !(c is Transform))) copy.AddComponent(component.GetType());
			foreach (Transform child in transform.children) child.gameObject.copy(copy.transform);
			return copy;
		}

		internal void destroy() {
			foreach (Transform child in transform.children.ToList()) child.gameObject.destroy();
			transform.parent = null;
			scene.Remove(this);
			destroyed = true;
			foreach (Component component in components) component.destroyed = true;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	}

	// No rotation or scale: a position is the parent's position plus the local one.
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		// The first step runs now, each further one a frame later.
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
		}

		internal void call(string methodName) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null) ((Action)Delegate.CreateDelegate(typeof(Action), this, method))();
		}
	}

	// The host's side of the engine: it advances time frame by frame.
	public static class Engine {
		public static float frameTime = 0.02f;
		internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		internal static List<Object> destroyed = new List<Object>();

		// One frame: Start for new behaviours of active objects, then Update, the Invokes and
		// coroutine steps that fall due, LateUpdate, and last the frame's Destroy calls, which
		// also drop the destroyed behaviours' Invokes and coroutines.
		public static void Frame() {
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			List<MonoBehaviour> live = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			var running = coroutines.ToList();
			foreach (MonoBehaviour behaviour in live.Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.call("Start");
			}
			foreach (MonoBehaviour behaviour in live) behaviour.call("Update");
			foreach (var invoke in invokes.Where(i => i.due <= Time.time + 0.001f).ToList()) {
				invokes.Remove(invoke);
				invoke.owner.call(invoke.method);
			}
			foreach (var coroutine in running) {
				if (!coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
			}
			foreach (MonoBehaviour behaviour in live) behaviour.call("LateUpdate");
			foreach (Object obj in destroyed.ToList()) {
				if (obj is GameObject) ((GameObject)obj).destroy();
				else {
					((Component)obj).gameObject.components.Remove((Component)obj);
					obj.destroyed = true;
				}
			}
			destroyed.Clear();
			invokes.RemoveAll(i => i.owner.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
			Input.keyDown = KeyCode.None;
			Input.mouseButtonDown = Input.mouseButtonUp = -1;
		}

		// Runs frames until that much time has passed.
		public static void Run(float seconds) {
			for (float end = Time.time + seconds - 0.001f; Time.time < end; ) Frame();
		}
	}
}
