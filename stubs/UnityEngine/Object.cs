// Stand-in for the Unity engine: objects, components, transforms and messages. It renders nothing;
// the host (example/ or a test) builds the objects and plays them through Engine.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds nothing else, unlike Unity, which also adds
		/// the required component when it is missing.
		/// </summary>
		public RequireComponent(Type _required) {}
	}

	public class Object
	{
		string object_name = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return object_name; }
			set { object_name = value; }
		}

		// A destroyed object compares equal to null, as the scripts expect.
		public static implicit operator bool(Object _o) { return !ReferenceEquals(_o, null) && !_o.destroyed; }
		public static bool operator ==(Object _a, Object _b)
		{
			bool a_null = !_a, b_null = !_b;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(_a, _b);
		}
		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public override bool Equals(object _other) { return ReferenceEquals(this, _other); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object _obj) { Destroy(_obj, 0f); }
		public static void Destroy(Object _obj, float _delay) { Engine.ScheduleDestroy(_obj, _delay); }

		public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
		{
			// Only a GameObject reaches Engine.Instantiate; a component passed here arrives as
			// null, unlike Unity, which copies the component's whole object and returns the copy's
			// matching component.
			return Engine.Instantiate(_original as GameObject, _position, _rotation) as T;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjectsOfType<T>(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active_self = true;
		public string tag = "Untagged";
		public int layer;
		readonly Transform own_transform;

		public GameObject() : this("New Game Object") {}
		public GameObject(string _name)
		{
			name = _name;
			own_transform = new Transform();
			Engine.Register(this);
			Engine.Attach(this, own_transform);
		}

		public Transform transform { get { return own_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy
		{
			get { return active_self && (own_transform.parent == null || own_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool _value)
		{
			active_self = _value;
			if (_value) Engine.OnActivated(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type _type)
		{
			Component t_component = (Component)Activator.CreateInstance(_type, true);
			Engine.Attach(this, t_component);
			Engine.OnAdded(t_component);
			return t_component;
		}

		public T GetComponent<T>()
		{
			foreach (Component t_c in components)
				if (t_c is T t_found && !t_c.destroyed) return t_found;
			return default(T);
		}

		// The object itself first, then its active children, depth first.
		public T GetComponentInChildren<T>()
		{
			T[] t_all = GetComponentsInChildren<T>();
			return t_all.Length > 0 ? t_all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> t_list = new List<T>();
			Collect(this, t_list);
			return t_list.ToArray();
		}

		static void Collect<T>(GameObject _go, List<T> _list)
		{
			foreach (Component t_c in _go.components)
				if (t_c is T t_found && !t_c.destroyed) _list.Add(t_found);
			for (int i = 0; i < _go.transform.childCount; i++)
			{
				GameObject t_child = _go.transform.GetChild(i).gameObject;
				if (t_child.activeSelf) Collect(t_child, _list);
			}
		}

		public void SendMessage(string _method) { SendMessage(_method, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string _method, SendMessageOptions _options)
		{
			bool t_received = false;
			foreach (Component t_c in components.ToArray())
			{
				if (!(t_c is MonoBehaviour) || t_c.destroyed) continue;
				if (Engine.Call(t_c, _method)) t_received = true;
			}
			if (!t_received && _options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + _method + " has no receiver!");
		}

		/// <summary>
		/// No tag is checked against a defined list, and an unknown tag just gives null, unlike
		/// Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string _tag)
		{
			foreach (GameObject t_go in Engine.objects)
				if (t_go.tag == _tag && t_go.activeInHierarchy) return t_go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string _method, float _delay) { Engine.AddInvoke(this, _method, _delay); }
	}

	public class Transform : Component
	{
		Vector3 local_position;
		Quaternion local_rotation = Quaternion.identity;
		Transform parent_transform;
		readonly List<Transform> children = new List<Transform>();

		internal Transform() {}

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				Vector3 t_pos = position;
				Quaternion t_rot = rotation;
				if (parent_transform != null) parent_transform.children.Remove(this);
				parent_transform = value;
				if (value != null) value.children.Add(this);
				position = t_pos;
				rotation = t_rot;
			}
		}

		public Vector3 position
		{
			get { return parent_transform == null ? local_position : parent_transform.position + parent_transform.rotation * local_position; }
			set { local_position = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position); }
		}

		public Vector3 localPosition
		{
			get { return local_position; }
			set { local_position = value; }
		}

		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set { local_rotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
		}

		public Quaternion localRotation
		{
			get { return local_rotation; }
			set { local_rotation = value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return local_rotation.eulerAngles; } set { local_rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int _index) { return children[_index]; }
		public void LookAt(Transform _target) { LookAt(_target.position); }
		public void LookAt(Vector3 _point)
		{
			Vector3 t_dir = _point - position;
			if (t_dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(t_dir);
		}
		public void Rotate(float _x, float _y, float _z) { local_rotation = local_rotation * Quaternion.Euler(_x, _y, _z); }
		public Vector3 TransformDirection(Vector3 _direction) { return rotation * _direction; }
	}
}
