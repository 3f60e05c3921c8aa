// Stand-in for the Unity engine (UnityEngine): the host's side of the engine. It keeps the scene's objects,
// runs their lifecycle (Awake, OnEnable, Start, Update, coroutines, OnPostRender, OnDisable, OnDestroy) frame by frame,
// plays the particle systems that play on awake,
// loads the levels that the host registers (in place of scene files) and takes the host's input for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string name;
			public int resumeFrame;
			public float resumeTime;
			public bool stopped;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int suspended;
		static int pendingLevel = -1;

		internal static float time, unscaledTime, deltaTime, timeScale = 1f;
		static int frameCount;
		internal static bool mouseHeld, mouseWasHeld;
		internal static Vector3 mousePosition;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];

		public static int loadedLevel { get; private set; }
		public static bool quitRequested { get; internal set; }
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static string prefsPath = "PlayerPrefs.json";

		public static void RegisterLevel(int index, Action build) { levels[index] = build; }

		public static void SetMouse(bool held, Vector3 position)
		{
			mouseHeld = held;
			mousePosition = position;
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		public static void SetTouches(params Touch[] current) { touches = current; }

		// Marks a root object as an asset that the scene holds a reference to (a prefab): it does not run, and Instantiate makes live copies.
		public static void MakePrefab(GameObject root) { root.isPrefab = true; }

		public static void LoadLevel(int index)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if ((object)go.transform.parent == null && !go.dontDestroyOnLoad)
					DestroyNow(go);
			}
			loadedLevel = index;
			Debug.Log("Loaded level " + index);
			int first = objects.Count;
			suspended++;
			try
			{
				levels[index]();
			}
			finally
			{
				suspended--;
			}
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				if ((object)go.transform.parent == null)
					Activate(go);
			}
		}

		internal static void RequestLevel(int index) { pendingLevel = index; }

		public static void Frame()
		{
			float frameTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			frameCount++;
			unscaledTime += frameTime;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
			MonoBehaviour[] current = behaviours.ToArray();
			foreach (MonoBehaviour mb in current)
			{
				if (!mb.started && mb.awoken && mb.IsAlive && mb.isActiveAndEnabled)
				{
					mb.started = true;
					IEnumerator start = Call(mb, "Start") as IEnumerator;
					if (start != null)
						StartCoroutine(mb, start, null);
				}
			}
			foreach (MonoBehaviour mb in current)
			{
				if (mb.started && mb.IsAlive && mb.isActiveAndEnabled)
					Call(mb, "Update");
			}
			foreach (Routine r in routines.ToArray())
			{
				if (!r.stopped && frameCount >= r.resumeFrame && time + 1e-4f >= r.resumeTime)
					Step(r);
			}
			routines.RemoveAll(r => r.stopped);
			foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
			{
				if (!camera.enabled)
					continue;
				foreach (Component c in camera.gameObject.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.started && mb.IsAlive && mb.isActiveAndEnabled)
						Call(mb, "OnPostRender");
				}
			}
			Object[] doomed = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object obj in doomed)
				DestroyNow(obj);
			mouseWasHeld = mouseHeld;
			keys.Clear();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		public static void SendApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

		public static void SendApplicationQuit() { SendToAll("OnApplicationQuit"); }

		static void SendToAll(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.awoken && mb.IsAlive && mb.gameObject.activeInHierarchy)
					Call(mb, message, args);
			}
		}

		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			destroyQueue.Clear();
			levels.Clear();
			exceptions.Clear();
			pendingLevel = -1;
			loadedLevel = -1;
			quitRequested = false;
			suspended = 0;
			time = unscaledTime = deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
			mouseHeld = mouseWasHeld = false;
			mousePosition = Vector3.zero;
			keys.Clear();
			touches = new Touch[0];
			Application.targetFrameRate = -1;
			RenderSettings.fogEndDistance = 300f;
			PlayerPrefs.Unload();
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null)
				return;
			behaviours.Add(mb);
			if (suspended == 0 && c.gameObject.activeInHierarchy)
				Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.enableCalled)
			{
				mb.enableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (suspended > 0 || !mb.awoken || !mb.gameObject.activeInHierarchy)
				return;
			if (mb.enabled)
				Wake(mb);
			else
				Sleep(mb);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (suspended > 0 || wasActive == go.activeInHierarchy)
				return;
			if (wasActive)
				Deactivate(go);
			else
				Activate(go);
		}

		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.IsAlive && go.activeInHierarchy)
					Wake(mb);
				ParticleSystem ps = c as ParticleSystem;
				if ((object)ps != null && !ps.awoken)
				{
					ps.awoken = true;
					if (ps.playOnAwake)
						ps.Play();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					Sleep(mb);
					StopCoroutines(mb, null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
					Deactivate(child.gameObject);
			}
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj != null && !destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if ((object)go == null)
			{
				// a component, or an asset such as a material or a texture
				if (obj is Component)
					DestroyComponent((Component)obj);
				obj.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			go.destroyed = true;
			go.transform.SetParent(null, false);
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.gameObject.activeInHierarchy)
					Sleep(mb);
				StopCoroutines(mb, null);
				if (mb.awoken)
					Call(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			suspended++;
			GameObject clone;
			try
			{
				clone = CloneHierarchy(source, map, sources);
				foreach (Component c in sources)
					CopyFields(c, (Component)map[c], map);
			}
			finally
			{
				suspended--;
			}
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position ?? source.transform.position;
			clone.transform.localRotation = rotation ?? source.transform.rotation;
			Activate(clone);
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject clone = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelfValue = source.activeSelfValue;
			map[source] = clone;
			foreach (Component c in source.components)
			{
				Component copy = c is Transform ? clone.transform : clone.AddComponent(c.GetType());
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneHierarchy(child.gameObject, map, sources);
				childClone.transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		// Copies what Unity serialises: every field below the engine's own bookkeeping, references into the copied hierarchy pointing at the copy.
		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			Transform t = source as Transform;
			if ((object)t != null)
			{
				Transform copy = (Transform)target;
				copy.localPosition = t.localPosition;
				copy.localRotation = t.localRotation;
				copy.localScale = t.localScale;
			}
			Behaviour b = source as Behaviour;
			if ((object)b != null)
				((Behaviour)target).enabled = b.enabled;
			for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != typeof(Transform); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsDefined(typeof(NonSerializedAttribute), false))
						field.SetValue(target, Remap(field.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if ((object)obj != null)
				return map.TryGetValue(obj, out Object copy) ? copy : obj;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + "." + name + "/" + parameterCount;
			if (methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && (parameterCount < 0 || m.GetParameters().Length == parameterCount))
					{
						found = m;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		static object Call(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo method = FindMethod(mb.GetType(), message, args.Length);
			if (method == null)
				return null;
			try
			{
				return method.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
				return null;
			}
		}

		static void LogException(Exception e)
		{
			exceptions.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, routine = routine, name = name };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			bool more;
			try
			{
				more = r.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				r.stopped = true;
				return;
			}
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.resumeFrame = frameCount + 1;
			r.resumeTime = wait != null ? time + wait.seconds : 0f;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
			{
				if (ReferenceEquals(r.owner, owner) && (name == null || r.name == name))
					r.stopped = true;
			}
		}
	}
}
