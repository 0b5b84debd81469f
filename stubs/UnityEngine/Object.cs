// Stand-in for Unity 4's engine (UnityEngine): objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, marked;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o)
		{
			if (o == null) return IsNull(this);
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			// Destroying a Transform here destroys its whole game object. Unity refuses to destroy
			// a Transform and only logs an error.
			if (obj is GameObject) ((GameObject)obj).Mark();
			else if (obj is Transform) ((Transform)obj).gameObject.Mark();
			else obj.marked = true;
		}

		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) return null;
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				// This copy is shallow, so reference fields stay shared with the original, such as
				// a material's texture-offset table. Unity makes a separate copy.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			// Every instance field is copied, private and non-serialized ones included. Unity
			// copies only serialized fields into a clone and leaves the rest at their defaults.
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			// The clone is always made active here. In Unity, a clone keeps the active state of
			// the object it was copied from, so an inactive prefab gives an inactive clone.
			root.activeSelf = true;
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (original is GameObject) return root;
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			go.activeSelf = source.activeSelf;
			go.tag = source.tag;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.position = st.position;
			t.rotation = st.rotation;
			t.localScale = st.localScale;
			if (parent != null) t.parent = parent;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.marked) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.gameObject.marked) CloneTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is GUIStyle) return ((GUIStyle)v).Copy();
			if (v is System.Array)
			{
				var a = (System.Array)((System.Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
				{
					object e = a.GetValue(i);
					if (e != null && map.TryGetValue(e, out mapped)) a.SetValue(mapped, i);
				}
				return a;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(e != null && map.TryGetValue(e, out mapped) ? mapped : e);
				return list;
			}
			return v;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		internal GameObject go;
		public Transform transform { get { return go.transform; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public ConstantForce constantForce { get { return (ConstantForce)go.GetComponent(typeof(ConstantForce)); } }
		public AudioSource audio { get { return go.audio; } }
		public Light light { get { return go.light; } }
		public Renderer renderer { get { return go.renderer; } }
		public Animation animation { get { return (Animation)go.GetComponent(typeof(Animation)); } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			if (c.Step()) Host.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
			}
			Host.Write("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public static void print(object message) { Debug.Log(message); }

		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		internal void Call(string message)
		{
			MethodInfo m;
			string key = GetType().FullName + ":" + message;
			if (!messages.TryGetValue(key, out m))
			{
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = m;
			}
			if (m == null) return;
			try
			{
				object result = m.Invoke(this, null);
				if (result is IEnumerator) StartCoroutine((IEnumerator)result);
			}
			catch (Exception e) { Host.LogException(e, GetType().Name + "." + message); }
		}

		internal bool Live { get { return !destroyed && !marked && enabled && go.InScene && go.activeInHierarchy; } }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept, prefab;
		readonly Transform trans;

		public string tag { get; set; } = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			Host.objects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Light light { get { return (Light)GetComponent(typeof(Light)); } }
		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public ParticleEmitter particleEmitter { get { return (ParticleEmitter)GetComponent(typeof(ParticleEmitter)); } }

		public bool active { get { return activeSelf; } set { activeSelf = value; } }

		internal bool activeInHierarchy { get { return activeSelf && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }
		internal bool InScene { get { return trans.parent == null ? !prefab : trans.parent.gameObject.InScene; } }
		internal bool Findable { get { return !destroyed && !marked && InScene && activeInHierarchy; } }

		/// <summary>
		/// Only a whole-name match counts here. Unity's Find also accepts a path such as
		/// parent/child.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.Findable) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.objects)
				if (go.tag == tag && go.Findable) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(go => go.tag == tag && go.Findable).ToArray();
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// Nothing here runs Awake or OnEnable on a new MonoBehaviour. Unity calls them before
		/// AddComponent returns.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type ft = f.FieldType;
				if (f.GetValue(c) != null || !ft.IsClass || ft.IsAbstract || ft.IsArray || ft == typeof(string)) continue;
				if (typeof(Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft) || ft.Assembly == typeof(object).Assembly) continue;
				if ((ft == typeof(GUIStyle) || ft.IsDefined(typeof(SerializableAttribute), false)) && ft.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(c, Activator.CreateInstance(ft));
			}
			components.Add(c);
			if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.marked || c.destroyed) continue;
				for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = null;
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == methodName && mi.GetParameters().Length <= 1) { m = mi; break; }
					if (m == null) continue;
					received = true;
					try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }); }
					catch (Exception e) { Host.LogException(e, t.Name + "." + methodName); }
					break;
				}
			}
			if (!received) Host.Write("SendMessage " + methodName + " has no receiver!");
		}

		internal void Mark()
		{
			marked = true;
			foreach (Component c in components) c.marked = true;
			foreach (Transform child in trans.children) child.gameObject.Mark();
		}

		internal void Kill()
		{
			destroyed = marked = true;
			foreach (Component c in components) c.destroyed = c.marked = true;
			foreach (Transform child in trans.children.ToArray()) child.gameObject.Kill();
			Host.objects.Remove(this);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		/// <summary>
		/// Positions are stored per transform with no hierarchy, so moving a parent leaves its
		/// children in place, unlike Unity.
		/// </summary>
		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		/// <summary>
		/// This looks only at direct children by exact name. Unity's Transform.Find also follows
		/// paths such as a/b.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform t in children)
				if (t.gameObject.name == name && !t.destroyed) return t;
			return null;
		}

		/// <summary>
		/// The translation is added in world space. Unity's Translate with one argument moves along
		/// the transform's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }
		/// <summary>
		/// Rotate and LookAt have empty bodies and leave rotation unchanged, whereas Unity turns
		/// the transform.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { }
		public void LookAt(Vector3 worldPosition) { }
	}

	public class Camera : Behaviour { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitFor;
		internal float until;
		internal int frame;

		// Runs to the next yield; false when finished.
		internal bool Step()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return false; }
			}
			catch (Exception e)
			{
				Host.LogException(e, owner.GetType().Name + " coroutine");
				done = true;
				return false;
			}
			waitFor = routine.Current;
			frame = Time.frameCount;
			if (waitFor is WaitForSeconds) until = Time.time + ((WaitForSeconds)waitFor).seconds;
			return true;
		}

		internal bool Ready
		{
			get
			{
				if (waitFor is WaitForSeconds) return Time.time >= until;
				if (waitFor is WWW) return ((WWW)waitFor).Wait();
				if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
				return Time.frameCount > frame;
			}
		}
	}
}
