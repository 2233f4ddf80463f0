// Stand-in for the Unity engine: input, cursor and screen. The host holds axes, taps keys and
// buttons (down on the next frame, up on the one after) and plugs or unplugs a pad by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Alpha0 = 48, Alpha6 = 54, F1 = 282, F2 = 283 }
	public enum CursorLockMode { None, Locked, Confined }
	public enum CursorMode { Auto, ForceSoftware }

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> pending = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		static HashSet<string> up = new HashSet<string>();
		static string[] joysticks = new string[0];

		public static float GetAxis(string _name)
		{
			float t_value;
			return axes.TryGetValue(_name, out t_value) ? t_value : 0f;
		}
		public static bool GetKeyDown(KeyCode _key) { return down.Contains("key " + _key); }
		public static bool GetKeyUp(KeyCode _key) { return up.Contains("key " + _key); }
		public static bool GetButtonDown(string _name) { return down.Contains("button " + _name); }
		public static bool GetButtonUp(string _name) { return up.Contains("button " + _name); }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		// For the host.
		public static void SetAxis(string _name, float _value) { axes[_name] = _value; }
		public static void TapKey(KeyCode _key) { pending.Add("key " + _key); }
		public static void TapButton(string _name) { pending.Add("button " + _name); }
		public static void PlugGamepad(string _name) { joysticks = new string[] { _name }; }
		// An unplugged pad leaves an empty name behind, as the engine lists it.
		public static void UnplugGamepad() { joysticks = joysticks.Length > 0 ? new string[] { "" } : joysticks; }

		internal static void NextFrame()
		{
			up = down;
			down = pending;
			pending = new HashSet<string>();
		}

		internal static void Clear()
		{
			axes.Clear();
			pending.Clear();
			down.Clear();
			up.Clear();
			joysticks = new string[0];
		}
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
		public static void SetCursor(Texture2D _texture, Vector2 _hotspot, CursorMode _mode) {}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool lockCursor
		{
			get { return Cursor.lockState == CursorLockMode.Locked; }
			set { Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None; }
		}
	}
}
