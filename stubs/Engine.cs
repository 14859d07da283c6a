// Stand-in for the Unity engine (4.x API), not the engine: objects, components and messages, with
// only the members that src/ calls. Written for this project from its callers; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	//-----------------------------------------------------------------------
	// Objects
	//-----------------------------------------------------------------------
	public class Object {
		public virtual string name { get; set; }

		internal virtual bool gone { get { return false; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.gone;
			bool bNull = (object)b == null || b.gone;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here, so anything else fails the cast; Unity also
			// clones from a component and returns the clone's matching component.
			GameObject copy = ((GameObject)original).Copy(null, copies);
			// References to objects inside the copied hierarchy point at their copies.
			foreach (Component k in copies.Values.OfType<Component>()) {
				for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(k) as Object;
						if ((object)value != null && copies.ContainsKey(value)) f.SetValue(k, copies[value]);
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			// Destruction happens at once here and only for a GameObject; Unity defers it to the
			// end of the frame and also removes a component passed in.
			if ((object)go != null && !go.gone) go.DestroyNow();
		}

		public static void DontDestroyOnLoad(Object obj) {
			Component c = obj as Component;
			((object)c != null ? c.gameObject : (GameObject)obj).kept = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool destroyed;
		internal bool kept;

		public string tag { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			tag = "Untagged";
			transform = AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		internal override bool gone { get { return destroyed; } }

		internal bool activeInHierarchy {
			get { return activeSelf && !destroyed && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Sends OnEnable or OnDisable to the scripts whose objects change; switching off stops
		/// their coroutines.
		/// </summary>
		public void SetActive(bool value) {
			List<GameObject> tree = Tree();
			bool[] was = tree.Select(g => g.activeInHierarchy).ToArray();
			activeSelf = value;
			for (int i = 0; i < tree.Count; i++) {
				if (was[i] == tree[i].activeInHierarchy) continue;
				if (!value) EngineHost.Stop(tree[i]);
				tree[i].SendToScripts(value ? "OnEnable" : "OnDisable", true);
			}
		}

		public static GameObject Find(string name) {
			// Matches the whole name only; Unity's Find also takes a path with slashes.
			return EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return EngineHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		internal List<GameObject> Tree() {
			List<GameObject> list = new List<GameObject> { this };
			foreach (Transform child in transform.children) list.AddRange(child.gameObject.Tree());
			return list;
		}

		internal void SendToScripts(string message, bool enabledOnly, params object[] args) {
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray()) {
				if (mb.awoken && (mb.enabled || !enabledOnly)) EngineHost.Send(mb, message, args);
			}
		}

		internal void DestroyNow() {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			if (activeInHierarchy) SendToScripts("OnDisable", true);
			destroyed = true;
			EngineHost.Stop(this);
			EngineHost.objects.Remove(this);
			transform.parent = null;
		}

		/// <summary>
		/// Copies this object, its children and components; component fields are shallow copies.
		/// </summary>
		internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(name);
			copies[this] = copy;
			copies[transform] = copy.transform;
			copy.tag = tag;
			copy.activeSelf = activeSelf;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.parent = parent;
			foreach (Component c in components) {
				if (c is Transform) continue;
				Component k = c.Clone();
				k.gameObject = copy;
				copy.components.Add(k);
				copies[c] = k;
			}
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform, copies);
			return copy;
		}
	}

	//-----------------------------------------------------------------------
	// Components
	//-----------------------------------------------------------------------
	public class Component : Object {
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal override bool gone { get { return gameObject.destroyed; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() where T : Component {
			for (Transform t = transform; (object)t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if ((object)c != null) return c;
			}
			return null;
		}

		public bool CompareTag(string tag) {
			return gameObject.tag == tag;
		}

		internal Component Clone() {
			Component k = (Component)MemberwiseClone();
			k.awoken = false;
			k.started = false;
			return k;
		}
	}

	public class Behaviour : Component {
		private bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) {
			EngineHost.StartCoroutine(this, routine, null, 0);
		}

		// Starts a private coroutine method by its name; StopCoroutine stops it by that name.
		public void StartCoroutine(string methodName) {
			EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Send(this, methodName), methodName, 0);
		}

		public void StopCoroutine(string methodName) {
			EngineHost.StopCoroutine(this, methodName);
		}

		public void Invoke(string methodName, float time) {
			EngineHost.StartCoroutine(this, null, methodName, time);
		}
	}

	/// <summary>
	/// Positions are world positions; a child does not follow its parent.
	/// </summary>
	public class Transform : Component, IEnumerable {
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Transform parent {
			get { return _parent; }
			set {
				if ((object)_parent != null) _parent.children.Remove(this);
				_parent = value;
				if ((object)value != null) value.children.Add(this);
			}
		}

		public void Translate(Vector3 translation) {
			position += rotation * translation;
		}

		public void LookAt(Transform target) {
			rotation = Quaternion.LookRotation(target.position - position);
		}

		public Vector3 TransformDirection(Vector3 direction) {
			return rotation * direction;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	/// <summary>
	/// Every collider is a sphere of radius at its object's position.
	/// </summary>
	public class Collider : Component {
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public class ParticleSystem : Component {
		public float startSize;
		public bool isPlaying { get; private set; }

		public void Play() {
			// Only sets the flag; Unity's Play also starts child particle systems by default.
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void PlayOneShot(AudioClip clip) {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	/// <summary>
	/// Holds its parameters; a trigger reads true once set.
	/// </summary>
	public class Animator : Behaviour {
		private readonly Dictionary<string, bool> _values = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) {
			_values[name] = value;
		}

		public void SetTrigger(string name) {
			_values[name] = true;
		}

		public bool GetBool(string name) {
			bool value;
			return _values.TryGetValue(name, out value) && value;
		}
	}

	public class Skybox : Behaviour {
		public Material material;
	}

	public class AudioClip : Object {
	}

	public class Material : Object {
	}

	public class Sprite : Object {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
