// Engine stand-in (not the Unity engine): game objects, components, and the plain holders for
// physics, audio and rendering. Nothing here simulates; the host moves bodies and sets wheel rpm.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		/// <summary>
		/// Only tests for null. Unity's bool conversion also gives false for an object that has
		/// been destroyed.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();

		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		/// <summary>
		/// Only sets the flag. Unity's SetActive also calls OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public static GameObject Find(string name)
		{
			return all.Find(o => o.activeSelf && o.name == name);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

		public T[] GetComponents<T>() where T : Component { return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }

		/// <summary>Fills the public serialized fields as the scene loader does, then calls Awake and OnEnable.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type type = field.FieldType;
				if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.GetValue(component) != null) continue;
				if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
				else if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
					field.SetValue(component, Activator.CreateInstance(type));
			}
			// Awake and OnEnable run here even when the object is inactive, whereas Unity defers
			// both until the object becomes active.
			Engine.Call(component, "Awake");
			Engine.Call(component, "OnEnable");
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
				Engine.Call(behaviour, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	/// <summary>Keeps world position and rotation; moving a parent does not move its children.</summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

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

		public Vector3 forward
		{
			get { return rotation * new Vector3(0, 0, 1); }
			set { rotation = Quaternion.LookRotation(value); }
		}
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		public Transform FindChild(string name) { return children.Find(c => c.gameObject.name == name); }
		public void Rotate(Vector3 eulerAngles) { rotation = rotation * Quaternion.Euler(eulerAngles); }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		public void StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		private readonly SortedDictionary<string, float> floats = new SortedDictionary<string, float>();
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public override string ToString()
		{
			string text = "color " + color + ", mainTexture " + (mainTexture ? mainTexture.name : "none");
			foreach (KeyValuePair<string, float> pair in floats) text += ", " + pair.Key + " " + pair.Value;
			return text;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		private Matrix4x4? projection;

		/// <summary>A perspective of fieldOfView until it is set.</summary>
		public Matrix4x4 projectionMatrix
		{
			get { return projection ?? Matrix4x4.Perspective(fieldOfView, (float)Screen.width / Screen.height, 0.3f, 1000); }
			set { projection = value; }
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * (Matrix4x4.Translate(transform.position) * Matrix4x4.Rotate(transform.rotation)).inverse; }
		}
	}

	public class Rigidbody : Component
	{
		public float drag;
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public bool freezeRotation;
		public Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }
		public void Sleep() { }
	}

	public class WheelCollider : Component
	{
		public float rpm;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }
		public Collision(GameObject other) { gameObject = other; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public void Play() { }
		public void PlayDelayed(float delay) { }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Font font;
		public int fontSize;
	}
}
