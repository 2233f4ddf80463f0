// Stand-in for the Unity engine: logging, GUI, camera, animation, sound, renderers and UI values.
// Nothing is drawn or heard; what the scripts set is stored so that it can be read back.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public static class Debug
	{
		public static void Log(object _message) { System.Console.WriteLine(System.Convert.ToString(_message, CultureInfo.InvariantCulture)); }
		public static void LogError(object _message) { System.Console.WriteLine("Error: " + System.Convert.ToString(_message, CultureInfo.InvariantCulture)); }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect _position, Texture _image) {}
	}

	public class Texture : Object {}

	public class Texture2D : Texture
	{
		public Texture2D(int _width, int _height) {}
	}

	public class TextAsset : Object
	{
		string content = "";
		public TextAsset() {}
		public TextAsset(string _text) { content = _text; }
		public string text { get { return content; } }
	}

	public class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode;
	}

	public class Animator : Behaviour
	{
		public readonly List<string> triggers = new List<string>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string _name) { triggers.Add(_name); }
		public void SetBool(string _name, bool _value) { bools[_name] = _value; }
		public bool GetBool(string _name) { bool t_value; return bools.TryGetValue(_name, out t_value) && t_value; }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// Any name gives a state here, made on first use with speed 1, unlike Unity, which gives
		/// null for a name the component has no clip for.
		/// </summary>
		public AnimationState this[string _name]
		{
			get
			{
				if (!states.ContainsKey(_name)) states[_name] = new AnimationState();
				return states[_name];
			}
		}
		public void CrossFade(string _name) {}
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string _name, int _length_samples, int _channels, int _frequency, bool _stream)
		{
			AudioClip t_clip = new AudioClip();
			t_clip.name = _name;
			t_clip.length = (float)_length_samples / _frequency;
			return t_clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public AudioRolloffMode rolloffMode;
		public float spatialBlend;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(string _name) { name = _name; }
		public void SetFloat(string _name, float _value) { floats[_name] = _value; }
		public float GetFloat(string _name) { float t_value; floats.TryGetValue(_name, out t_value); return t_value; }
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object {}

	public class AudioMixer : Object
	{
		readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		// The first group is the master; the others sit under it.
		public AudioMixer(params string[] _groups)
		{
			for (int i = 0; i < _groups.Length; i++)
			{
				AudioMixerGroup t_group = new AudioMixerGroup();
				t_group.name = i == 0 ? _groups[0] : _groups[0] + "/" + _groups[i];
				groups.Add(t_group);
			}
		}

		/// <summary>
		/// Stores any name and returns true, unlike Unity, which returns false when no exposed
		/// parameter has that name.
		/// </summary>
		public bool SetFloat(string _name, float _value) { parameters[_name] = _value; return true; }
		public bool GetFloat(string _name, out float _value) { return parameters.TryGetValue(_name, out _value); }
		public AudioMixerGroup[] FindMatchingGroups(string _sub_path) { return groups.FindAll(g => g.name.Contains(_sub_path)).ToArray(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour {}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction _call) { listeners.Add(_call); }
		public void Invoke() { foreach (UnityAction t_call in listeners.ToArray()) t_call(); }
	}
}

namespace UnityEditor
{
	// The scripts name this namespace; an empty one would not be seen from their assembly.
	internal static class EditorNamespace {}
}
