// Stand-in for the Unity engine: the player loop. Objects built before the first Step are a loaded
// scene; Step plays one frame of 0.02 s: Start, FixedUpdate, trigger events, Update, due Invokes,
// LateUpdate, OnGUI, then destruction. Reset empties the scene and the input, for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 s for every frame in this stub; in Unity deltaTime varies with the real
		/// frame time.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float smoothDeltaTime { get { return 0.02f; } }
		public static float time { get { return (float)Engine.now; } }
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static double now;
		static bool playing;
		static long invoke_count;
		static readonly List<(MonoBehaviour target, string method, double due, long order)> invokes = new List<(MonoBehaviour, string, double, long)>();
		static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		const double epsilon = 1e-6;

		public static void Reset()
		{
			objects.Clear();
			components.Clear();
			colliders.Clear();
			invokes.Clear();
			destroys.Clear();
			Physics.ClearContacts();
			Input.Clear();
			Random.Seed();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			now = 0;
			playing = false;
		}

		public static void Play(float _seconds)
		{
			int t_frames = (int)Math.Round(_seconds / Time.deltaTime);
			for (int i = 0; i < t_frames; i++) Step();
		}

		public static void Step()
		{
			if (!playing)
			{
				playing = true;
				foreach (Component t_c in components.ToArray())
					if (!t_c.awoken && !t_c.destroyed && t_c.gameObject.activeInHierarchy) Awake(t_c);
			}
			Input.NextFrame();
			Component[] t_frame = components.ToArray();
			foreach (Component t_c in t_frame)
			{
				MonoBehaviour t_mb = t_c as MonoBehaviour;
				if (t_mb != null && !t_mb.started && IsLive(t_mb))
				{
					t_mb.started = true;
					Call(t_mb, "Start");
				}
			}
			// Runs exactly once per frame here; Unity may run FixedUpdate zero or several times in
			// one frame.
			Send(t_frame, "FixedUpdate");
			Physics.StepTriggers();
			Send(t_frame, "Update");
			RunInvokes();
			Send(t_frame, "LateUpdate");
			Send(t_frame, "OnGUI");
			RunDestroys();
			now += Time.deltaTime;
		}

		internal static bool IsLive(Behaviour _b)
		{
			return !_b.destroyed && _b.awoken && _b.enabled && _b.gameObject.activeInHierarchy;
		}

		static void Send(Component[] _frame, string _method)
		{
			foreach (Component t_c in _frame)
			{
				MonoBehaviour t_mb = t_c as MonoBehaviour;
				if (t_mb != null && t_mb.started && IsLive(t_mb)) Call(t_mb, _method);
			}
		}

		internal static void Register(GameObject _go) { objects.Add(_go); }

		internal static void Attach(GameObject _go, Component _c)
		{
			_c.owner = _go;
			_go.components.Add(_c);
			components.Add(_c);
			if (_c is Collider) colliders.Add((Collider)_c);
		}

		// Added during play on an active object: Awake at once; otherwise on first activation.
		internal static void OnAdded(Component _c)
		{
			// Unity runs Awake inside AddComponent on an active object; here a component added
			// before the first Step waits until that Step wakes it.
			if (playing && _c.gameObject.activeInHierarchy) Awake(_c);
		}

		internal static void OnActivated(GameObject _go)
		{
			if (!playing || !_go.activeInHierarchy) return;
			foreach (Component t_c in _go.components.ToArray())
				if (!t_c.awoken && !t_c.destroyed) Awake(t_c);
			for (int i = 0; i < _go.transform.childCount; i++)
				OnActivated(_go.transform.GetChild(i).gameObject);
		}

		static void Awake(Component _c)
		{
			_c.awoken = true;
			if (_c is MonoBehaviour) Call(_c, "Awake");
		}

		internal static MethodInfo FindMethod(Type _type, string _name, Type[] _args)
		{
			(Type, string, int) t_key = (_type, _name, _args.Length);
			MethodInfo t_found;
			if (methods.TryGetValue(t_key, out t_found)) return t_found;
			for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				t_found = t.GetMethod(_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, _args, null);
				if (t_found != null) break;
			}
			methods[t_key] = t_found;
			return t_found;
		}

		// Calls a message method by name; false when the component has none. An exception is
		// logged and the frame goes on, as the engine does.
		internal static bool Call(Component _c, string _method, params object[] _args)
		{
			Type[] t_types = _args.Length == 0 ? Type.EmptyTypes : new Type[] { typeof(Collider) };
			MethodInfo t_info = FindMethod(_c.GetType(), _method, t_types);
			if (t_info == null) return false;
			try
			{
				t_info.Invoke(_c, _args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static void AddInvoke(MonoBehaviour _target, string _method, float _delay)
		{
			invokes.Add((_target, _method, now + _delay, invoke_count++));
		}

		static void RunInvokes()
		{
			var t_due = invokes.Where(i => now >= i.due - epsilon).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
			foreach (var t_invoke in t_due)
			{
				invokes.Remove(t_invoke);
				if (t_invoke.target.destroyed) continue;
				if (!Call(t_invoke.target, t_invoke.method))
					Debug.LogError("Trying to Invoke method: " + t_invoke.target.GetType().Name + "." + t_invoke.method + " couldn't be called.");
			}
		}

		internal static void ScheduleDestroy(Object _obj, float _delay)
		{
			// A Transform is skipped silently here; Unity refuses it with an error in the log.
			if (!_obj || _obj is Transform) return;
			destroys.Add((_obj, now + _delay));
		}

		static void RunDestroys()
		{
			var t_due = destroys.Where(d => now >= d.due - epsilon).ToList();
			foreach (var t_destroy in t_due)
			{
				destroys.Remove(t_destroy);
				DestroyNow(t_destroy.target);
			}
		}

		static void DestroyNow(Object _obj)
		{
			if (_obj.destroyed) return;
			GameObject t_go = _obj as GameObject;
			Component t_c = _obj as Component;
			if (t_go != null)
			{
				while (t_go.transform.childCount > 0)
				{
					Transform t_child = t_go.transform.GetChild(0);
					t_child.parent = null;
					DestroyNow(t_child.gameObject);
				}
				t_go.transform.parent = null;
				foreach (Component t_own in t_go.components.ToArray()) Unregister(t_own);
				objects.Remove(t_go);
			}
			else if (t_c != null)
			{
				Unregister(t_c);
			}
			_obj.destroyed = true;
		}

		static void Unregister(Component _c)
		{
			_c.destroyed = true;
			_c.owner.components.Remove(_c);
			components.Remove(_c);
			if (_c is Collider) colliders.Remove((Collider)_c);
		}

		// Copies the object, its children and their components with their serialized field values;
		// references inside the copied tree point at the copies. The copy comes out active.
		internal static GameObject Instantiate(GameObject _original, Vector3 _position, Quaternion _rotation)
		{
			Dictionary<Object, Object> t_map = new Dictionary<Object, Object>();
			GameObject t_copy = CloneTree(_original, null, t_map);
			foreach (KeyValuePair<Object, Object> t_pair in t_map.ToArray())
				if (t_pair.Key is Component && !(t_pair.Key is Transform))
					CopyFields((Component)t_pair.Key, (Component)t_pair.Value, t_map);
			t_copy.transform.position = _position;
			t_copy.transform.rotation = _rotation;
			// The copy is always activated here; Unity's Instantiate keeps the original's active
			// state, so a copy of an inactive object starts inactive.
			t_copy.SetActive(true);
			return t_copy;
		}

		static GameObject CloneTree(GameObject _original, Transform _parent, Dictionary<Object, Object> _map)
		{
			GameObject t_copy = new GameObject(_parent == null ? _original.name + "(Clone)" : _original.name);
			t_copy.SetActive(false);
			t_copy.tag = _original.tag;
			t_copy.layer = _original.layer;
			if (_parent != null) t_copy.transform.parent = _parent;
			t_copy.transform.localPosition = _original.transform.localPosition;
			t_copy.transform.localRotation = _original.transform.localRotation;
			_map[_original] = t_copy;
			_map[_original.transform] = t_copy.transform;
			foreach (Component t_c in _original.components)
			{
				if (t_c is Transform) continue;
				Component t_new = (Component)Activator.CreateInstance(t_c.GetType(), true);
				Attach(t_copy, t_new);
				_map[t_c] = t_new;
			}
			for (int i = 0; i < _original.transform.childCount; i++)
				CloneTree(_original.transform.GetChild(i).gameObject, t_copy.transform, _map);
			if (_parent != null && _original.activeSelf) t_copy.SetActive(true);
			return t_copy;
		}

		static void CopyFields(Component _from, Component _to, Dictionary<Object, Object> _map)
		{
			for (Type t = _from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo t_field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t_field.IsInitOnly) continue;
					if (!t_field.IsPublic && t_field.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(t_field.FieldType)) continue;
					t_field.SetValue(_to, Remap(t_field.GetValue(_from), _map));
				}
			}
		}

		static object Remap(object _value, Dictionary<Object, Object> _map)
		{
			Object t_obj = _value as Object;
			if (!ReferenceEquals(t_obj, null))
			{
				Object t_mapped;
				return _map.TryGetValue(t_obj, out t_mapped) ? t_mapped : t_obj;
			}
			Array t_array = _value as Array;
			if (t_array != null)
			{
				Array t_new = Array.CreateInstance(t_array.GetType().GetElementType(), t_array.Length);
				for (int i = 0; i < t_array.Length; i++) t_new.SetValue(Remap(t_array.GetValue(i), _map), i);
				return t_new;
			}
			IList t_list = _value as IList;
			if (t_list != null && _value.GetType().IsGenericType)
			{
				IList t_new = (IList)Activator.CreateInstance(_value.GetType());
				foreach (object t_item in t_list) t_new.Add(Remap(t_item, _map));
				return t_new;
			}
			// Plain serializable objects, such as FAnswer entries inside a copied list, are shared
			// with the original here; Unity's Instantiate gives the copy its own instances.
			return _value;
		}

		internal static T[] FindObjectsOfType<T>() where T : Object
		{
			return components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();
		}
	}
}
