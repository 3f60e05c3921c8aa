// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and MonoBehaviour,
// with Unity's null semantics for destroyed objects, its component lookups and its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public string name
		{
			get
			{
				Component c = this as Component;
				return (object)c != null ? c.gameObject.name : objectName;
			}
			set
			{
				Component c = this as Component;
				if ((object)c != null)
					c.gameObject.name = value;
				else
					objectName = value;
			}
		}

		internal virtual bool IsAlive { get { return !destroyed; } }

		static bool IsNull(Object o) { return (object)o == null || !o.IsAlive; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return EngineHost.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && c.IsAlive)
						found.Add(c);
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefab;
		internal bool dontDestroyOnLoad;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			EngineHost.objects.Add(this);
			transform = (Transform)AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components)
			{
				if (type != typeof(RectTransform) && type != typeof(Transform))
					AddComponent(type);
			}
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue)
					return false;
				Transform parent = transform.parent;
				return (object)parent == null ? !isPrefab : parent.gameObject.activeInHierarchy;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			EngineHost.ActiveChanged(this, wasActive);
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T && c.IsAlive)
					return (T)c;
			}
			return null;
		}

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; (object)t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren(transform, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.gameObject.components)
			{
				if (c is T && c.IsAlive)
					found.Add((T)c);
			}
			foreach (Transform child in t.children.ToArray())
				CollectInChildren(child, includeInactive, found);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		internal override bool IsAlive { get { return !destroyed && !gameObject.destroyed; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() where T : Component { return gameObject.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null)
					EngineHost.EnabledChanged(mb);
			}
		}

		public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo method = EngineHost.FindMethod(GetType(), methodName, -1);
			System.Reflection.ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++)
				args[i] = i == 0 && value != null ? value : parameters[i].DefaultValue;
			return EngineHost.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }

		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { }
	}
}
