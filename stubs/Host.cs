// Stand-in for the Unity engine's player loop and its services (Time, Input, Screen,
// Application, SystemInfo, Debug, Gizmos, PlayerPrefs). The host program builds each scene
// through Host.Builder and runs the game a frame at a time with Host.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Frame runs one pass in this order: Start for newly awoken behaviours, FixedUpdate, a physics
	/// step, queued pointer messages, Update, coroutines, due Invoke calls, LateUpdate, particles,
	/// OnGUI, then queued destroys and any pending level load. Call finds messages by reflection
	/// and caches them per type and name. Script exceptions are added to Errors and the loop goes
	/// on. Awake runs when a behaviour is added to an active object, but not while Builder runs, so
	/// a scene's objects wake only once all of them exist.
	/// </summary>
	public static class Host
	{
		internal class Pending { public MonoBehaviour owner; public string method; public float due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<KeyValuePair<GameObject, string>> mouse = new List<KeyValuePair<GameObject, string>>();
		static bool building;
		internal static string pendingLevel;

		/// <summary>Builds the named scene's objects; called by LoadLevel.</summary>
		public static Action<string> Builder;
		/// <summary>Debug.Log lines, addresses given to OpenURL, script exceptions, gizmo icons.</summary>
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Opened = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> Icons = new List<string>();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed && !o.prefab); } }

		/// <summary>Forgets every object, the time, the input and the GUI state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) Kill(go);
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); mouse.Clear();
			Log.Clear(); Opened.Clear(); Errors.Clear(); Icons.Clear();
			pendingLevel = null; building = false;
			Time.frameCount = 0; Time.timeScale = 1;
			Input.Reset(); GUI.Reset(); Physics.Reset();
			AudioListener.volume = 1;
			Screen.width = 1024; Screen.height = 768;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = "";
		}

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = name;
			LoadPending();
		}

		public static void Hold(IEnumerable<string> keys) { Input.next = new HashSet<string>(keys); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

		/// <summary>Has the next frame send a pointer message (OnMouseUp...) to the object, after Start and before Update, as the engine does.</summary>
		public static void QueueMouse(GameObject go, string message) { mouse.Add(new KeyValuePair<GameObject, string>(go, message)); }

		/// <summary>Marks an object and its children as a prefab: out of the scene, only copied by Instantiate.</summary>
		public static void MakePrefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform c in go.transform.children) MakePrefab(c.gameObject);
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Input.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (b.awoken && !b.started && Live(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			Pass("FixedUpdate");
			Physics.Step();
			foreach (KeyValuePair<GameObject, string> m in mouse.ToArray()) Send(m.Key, m.Value, null);
			mouse.Clear();
			Pass("Update");
			RunCoroutines();
			foreach (Pending p in invokes.ToArray())
				if (p.due <= Time.time + 1e-4f)
				{
					invokes.Remove(p);
					if (p.owner && p.owner.gameObject.activeSelf) Call(p.owner, p.method, null);
				}
			Pass("LateUpdate");
			foreach (GameObject go in Objects.ToArray())
				if (go.activeSelf)
					foreach (ParticleEmitter e in go.components.OfType<ParticleEmitter>()) e.Simulate();
			GUI.BeginFrame();
			Pass("OnGUI");
			GUI.EndFrame();
			foreach (Object o in destroyQueue.ToArray()) Remove(o);
			destroyQueue.Clear();
			objects.RemoveAll(o => o.destroyed);
			LoadPending();
		}

		/// <summary>Sends OnApplicationQuit to every behaviour.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit", null);
		}

		/// <summary>Has every behaviour draw its gizmos, as the editor does, into Icons.</summary>
		public static void DrawGizmos()
		{
			Icons.Clear();
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnDrawGizmos", null);
		}

		/// <summary>Calls a message on the object's behaviours, disabled ones too, as the engine does for the pointer or physics.</summary>
		public static void Send(GameObject go, string message, object arg)
		{
			if (!go || !go.activeSelf) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (b.awoken && !b.destroyed) Call(b, message, arg);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour) AwakeObject(c.gameObject);
		}

		internal static void AwakeObject(GameObject go)
		{
			if (building || !go.activeSelf || go.prefab || go.destroyed) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake", null);
				}
			foreach (AudioSource a in go.components.OfType<AudioSource>())
				if (a.playOnAwake && !a.woke) { a.woke = true; a.Play(); }
		}

		internal static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values.ToArray())
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object v = f.GetValue(o) as Object;
						Object m;
						if (!ReferenceEquals(v, null) && map.TryGetValue(v, out m)) f.SetValue(o, m);
					}
			foreach (Object o in map.Values.ToArray())
				if (o is GameObject) AwakeObject((GameObject)o);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				n.gameObject = go;
				n.OnCloned();
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children.ToArray())
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Error(e); return; }
			object y = c.routine.Current;
			c.frame = Time.frameCount;
			c.wake = 0;
			c.awaited = null;
			if (y is WaitForSeconds) c.wake = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) c.awaited = (Coroutine)y;
			else if (y is IEnumerator) c.awaited = StartCoroutine(c.owner, (IEnumerator)y);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObject || !c.owner.gameObject.activeSelf) { c.done = true; continue; }
				if (c.awaited != null ? !c.awaited.done : (c.frame >= Time.frameCount || Time.time + 1e-4f < c.wake)) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
				if (go.activeSelf) list.AddRange(go.components.OfType<MonoBehaviour>());
			return list;
		}

		static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeSelf && !b.gameObject.destroyed; }

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b))
				{
					if (message == "OnGUI") GUI.BeginCall();
					Call(b, message, null);
				}
		}

		/// <summary>Calls a message found by name among public and private methods; an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(MonoBehaviour b, string message, object arg)
		{
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return;
			object result;
			try { result = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { Error(e.InnerException); return; }
			if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
		}

		static void Error(Exception e)
		{
			Errors.Add(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
		}

		static void Remove(Object o)
		{
			if (o is GameObject) { Transform t = ((GameObject)o).transform; if (t.parent != null) t.parent.children.Remove(t); Kill((GameObject)o); }
			else if (o is Component) { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform c in go.transform.children) Kill(c.gameObject);
		}

		static void LoadPending()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects)
				if (!go.transform.root.gameObject.keep) Kill(go);
			objects.RemoveAll(o => o.destroyed);
			coroutines.RemoveAll(c => !c.owner);
			invokes.RemoveAll(p => !p.owner);
			Physics.Reset();
			Application.loadedLevelName = name;
			building = true;
			try { Builder(name); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray()) AwakeObject(go);
		}
	}

	public static class Time
	{
		public static int frameCount;
		public static float timeScale = 1;
		/// <summary>
		/// Every frame lasts 0.02 seconds whatever timeScale holds; in Unity, deltaTime and time
		/// are scaled by timeScale, so a timeScale of 0 pauses them.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		/// <summary>
		/// Time comes from the frame count alone, so frame 50 reads 1.0 second.
		/// </summary>
		public static float time { get { return (float)(frameCount * 0.02); } }
		public static float fixedTime { get { return time; } }
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), prev = new HashSet<string>(), next = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Reset() { held.Clear(); prev.Clear(); next.Clear(); axes.Clear(); }
		internal static void BeginFrame() { prev = held; held = new HashSet<string>(next); }

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(string name) { return held.Contains(name) && !prev.Contains(name); }
		public static bool GetKeyUp(string name) { return prev.Contains(name) && !held.Contains(name); }
		/// <summary>
		/// A button name is taken as a key name, where Unity maps a virtual button to its keys
		/// through the Input Manager.
		/// </summary>
		public static bool GetButton(string name) { return GetKey(name); }
		public static bool GetButtonDown(string name) { return GetKeyDown(name); }
		public static bool GetButtonUp(string name) { return GetKeyUp(name); }
		/// <summary>
		/// The host's value is returned unsmoothed, and an axis never set reads 0; Unity smooths
		/// GetAxis for keyboard axes and throws for an axis the Input Manager does not define.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";
		public static bool isEditor { get { return false; } }

		/// <summary>At the end of the frame, every object not kept by DontDestroyOnLoad goes and the host builds the scene.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }

		/// <summary>Records the address for the host; nothing is opened.</summary>
		public static void OpenURL(string url) { Host.Opened.Add(url); }
	}

	/// <summary>
	/// These are fixed values, where Unity reports the graphics device in use.
	/// </summary>
	public static class SystemInfo
	{
		public static string graphicsDeviceVendor { get { return "stand-in engine"; } }
		public static string graphicsDeviceName { get { return "stand-in renderer (draws nothing)"; } }
		public static string graphicsDeviceVersion { get { return "stand-in 1.0"; } }
		public static int graphicsMemorySize { get { return 0; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log.Add(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Draws nothing, where Unity draws the ray in the scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { Host.Icons.Add(name + " at " + center); }
	}

	/// <summary>A typed key/value store in a plain text file, written on each Set.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> values;

		/// <summary>The file the settings live in; set by the host.</summary>
		public static string path
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, object> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, object>();
			if (file != null && File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					string[] p = line.Split('\t');
					if (p.Length < 3) continue;
					string v = string.Join("\t", p.Skip(2));
					int i;
					float f;
					// A value that does not parse (the file may be edited by hand) reads as missing.
					if (p[1] == "int") { if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[p[0]] = i; }
					else if (p[1] == "float") { if (float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[p[0]] = f; }
					else values[p[0]] = v.Replace("\\n", "\n");
				}
			return values;
		}

		/// <summary>
		/// Every Set rewrites the whole file, where Unity writes preferences to disk only on Save
		/// or when the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			Values()[key] = value;
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n");
				lines.Add(kv.Key + "\t" + type + "\t" + text);
			}
			File.WriteAllLines(file, lines);
		}

		static T Get<T>(string key, T def)
		{
			object v;
			return Values().TryGetValue(key, out v) && v is T ? (T)v : def;
		}

		public static int GetInt(string key, int def = 0) { return Get(key, def); }
		public static float GetFloat(string key, float def = 0) { return Get(key, def); }
		public static string GetString(string key, string def = "") { return Get(key, def); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
	}
}
