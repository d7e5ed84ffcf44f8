// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, ScriptableObject, coroutines and the script attributes. Unity does not
// run here; Host (Host.cs) drives these objects frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// Unity's equality: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return id; }

		/// <summary>
		/// Gives the bare name here, whereas Unity's Object.ToString appends the type in
		/// parentheses, so printed text differs from Unity's.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Cloner.Clone(original);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Host.destroyQueue.Add(obj);
		}

		/// <summary>
		/// Destroys the object at the end of the frame t seconds of scaled time from now.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				Host.timedDestroys.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root of whatever hierarchy the object sits in, so a child object also
			// works here. Unity instead logs a warning and does nothing when the object is not a
			// root GameObject or a component on one.
			go.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject root in Host.roots.ToArray())
			{
				// Only the root's own active flag is checked. A component on an inactive child of
				// an active root can therefore be returned here, while Unity's FindObjectOfType
				// skips objects that are not active in the hierarchy.
				if (root.activeSelf && root.GetComponentInChildren<T>() is T found)
					return found;
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		internal bool persistent;
		bool _active = true;
		readonly Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			if (inScene)
				Host.AddRoot(this);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && (ReferenceEquals(_transform.parentTransform, null) || _transform.parentTransform.gameObject.activeInHierarchy); }
		}

		internal bool InScene { get { return !destroyed && !_transform.root.gameObject.asset; } }

		public void SetActive(bool value)
		{
			if (_active == value)
				return;
			bool was = activeInHierarchy;
			_active = value;
			Host.ActiveChanged(this, was);
		}

		public bool CompareTag(string t) { return tag == t; }

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
					return t;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// Inactive objects, this one included, are searched too, as with Unity's includeInactive
		/// set to true. Unity's GetComponentInChildren without that argument returns only
		/// components on active objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in _transform.children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			if (!Host.Send(this, methodName, null))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Finds an active object by name, or by a path of names separated by '/'.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject root in Host.roots.ToArray())
			{
				GameObject found = Find(root, path);
				if (found != null)
					return found;
			}
			return null;
		}

		static GameObject Find(GameObject go, string[] path)
		{
			if (!go.activeSelf)
				return null;
			if (path.Length == 1 && go.name == path[0])
				return go;
			Transform t = path.Length > 1 && go.name == path[0] ? go.transform.Find(string.Join("/", path, 1, path.Length - 1)) : null;
			if (t != null && t.gameObject.activeInHierarchy)
				return t.gameObject;
			foreach (Transform child in go.transform.children)
			{
				GameObject found = Find(child.gameObject, path);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public bool CompareTag(string t) { return go.CompareTag(t); }

		public T GetComponent<T>() { return go.GetComponent<T>(); }

		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }

		internal virtual bool IsEnabled { get { return true; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				Host.EnabledChanged(this);
			}
		}

		internal override bool IsEnabled { get { return _enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { routine = routine, owner = this };
			Host.coroutines.Add(co);
			Host.Step(co);
			return co;
		}

		/// <summary>
		/// Stops the coroutine running this very enumerator; a fresh enumerator matches none.
		/// </summary>
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Host.coroutines)
			{
				if (co.routine == routine)
					co.done = true;
			}
		}
	}

	public class ScriptableObject : Object { }

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal float waitUntil;
		internal int lastFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root { get { return ReferenceEquals(parentTransform, null) ? this : parentTransform.root; } }

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			bool wasInScene = go.InScene;
			if (!ReferenceEquals(parentTransform, null))
				parentTransform.children.Remove(this);
			else
				Host.roots.Remove(go);
			parentTransform = p;
			if (!ReferenceEquals(p, null))
				p.children.Add(this);
			else if (!go.asset)
				Host.roots.Add(go);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (wasInScene && go.InScene)
				Host.ActiveChanged(go, was);
		}

		/// <summary>
		/// A direct child by name, or a path of child names separated by '/'.
		/// </summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (ReferenceEquals(t, null))
					return null;
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	/// <summary>
	/// Instantiate: copies a GameObject tree with its components, as Unity's serialization does:
	/// public and [SerializeField] fields are copied (lists, arrays and [Serializable] classes
	/// anew), references into the copied tree point at the copies, other fields keep their
	/// initial values.
	/// </summary>
	static class Cloner
	{
		static readonly object Skip = new object();

		public static T Clone<T>(T original) where T : Object
		{
			// Only GameObjects and components are handled. A ScriptableObject fails this cast and
			// throws InvalidCastException, whereas Unity's Instantiate copies a ScriptableObject.
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, pair.Value, c.GetType(), map);
			}
			copy.name = src.name + "(Clone)";
			Host.AddRoot(copy);
			foreach (object o in map.Values)
			{
				if (o is Component c)
					Host.Added(c, false);
			}
			if (copy.activeSelf)
				Host.ActiveChanged(copy, false);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var copy = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf)
				copy.SetActive(false);
			map[src] = copy;
			map[src.transform] = copy.transform;
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
				if (c is Behaviour b && !b.enabled)
					((Behaviour)cc).enabled = false;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.parentTransform = copy.transform;
				copy.transform.children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					object v = Copy(f.GetValue(src), map, engine);
					if (v != Skip)
						f.SetValue(dst, v);
				}
			}
		}

		static object Copy(object v, Dictionary<object, object> map, bool engine)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(Copy(a.GetValue(i), map, engine), i);
				return na;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
					list.Add(Copy(item, map, engine));
				return list;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(v, copy, type, map);
				return copy;
			}
			return engine ? v : Skip;
		}
	}
}
