// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, coroutines and the script attributes. The player loop that drives
// them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed or missing object is false and equal to null.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Copies the original's GameObject with its components and children as "name(Clone)".</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			GameObject copy = Host.Clone(src, position, rotation);
			if (original is Component)
				return copy.GetComponent(original.GetType());
			return copy;
		}

		/// <summary>Every live object of the scene of that type: GameObjects, or the components on them.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.Objects)
				if (go.activeSelf)
				{
					if (type.IsInstanceOfType(go)) found.Add(go);
					foreach (Component c in go.components)
						if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
				}
			return found.ToArray();
		}

		/// <summary>Removed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj) Host.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		public int layer;
		internal bool activeSelf = true;
		internal bool keep;
		internal bool prefab;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.Register(this);
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				activeSelf = value;
				if (value) Host.AwakeObject(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform c in transform.children.ToArray())
				c.gameObject.SetActiveRecursively(state);
		}

		/// <summary>The first active object with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
				if (go.activeSelf && !go.destroyed && !go.prefab && go.name == name)
					return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string className)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == className) return c;
			return null;
		}

		/// <summary>Calls the method on every behaviour of this object; an IEnumerator result runs as a coroutine.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			Host.Send(this, methodName, value);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string className) { return gameObject.GetComponent(className); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public Camera camera { get { return gameObject.camera; } }

		/// <summary>Gives a copy made by Instantiate its own state where a field holds a mutable object.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: changing it calls no OnEnable or OnDisable, unlike Unity, where
		/// setting enabled does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		/// <summary>Calls the named method after that much game time.</summary>
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Time.time + time }); }

		internal override void OnCloned() { awoken = started = false; }
	}

	public sealed class Transform : Component
	{
		public Vector3 localPosition = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value.Normalized() : (Quaternion.Inverse(parentT.rotation) * value.Normalized()).Normalized(); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

		/// <summary>A child by name, active or not.</summary>
		public Transform Find(string childName)
		{
			foreach (Transform c in children)
				if (c.gameObject.name == childName && !c.destroyed) return c;
			return null;
		}
		public Transform FindChild(string childName) { return Find(childName); }

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void LookAt(Transform target) { if (target) LookAt(target.position); }
		public void LookAt(Vector3 point)
		{
			Vector3 d = point - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
		}

		public Vector3 TransformDirection(Vector3 v) { return rotation * v; }
		public Vector3 InverseTransformDirection(Vector3 v) { return Quaternion.Inverse(rotation) * v; }
		public Vector3 TransformPoint(Vector3 v) { return position + rotation * v; }
	}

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
		internal int frame;
		internal float wake;
		internal Coroutine awaited;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
