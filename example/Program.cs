/*
 * Drives the game from text: Main builds the scene once, then reads standard input line by line
 * until it ends, splitting each line on spaces and handing the words to Run. Run advances time,
 * sets axes, taps keys and buttons, plugs or unplugs a pad, or prints state; any line it cannot
 * match, or matches with bad arguments, is echoed back as not a command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then plays it from commands read one a line from standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameScene t_scene = GameScene.Build();
		string t_line;
		while ((t_line = Console.ReadLine()) != null)
		{
			string[] t_words = t_line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (t_words.Length == 0) continue;
			if (!Run(t_scene, t_words)) Console.WriteLine("not a command: " + t_line.Trim());
		}
	}

	static bool Run(GameScene _scene, string[] _words)
	{
		float t_value;
		KeyCode t_key;
		switch (_words[0])
		{
			case "wait":
				// Invariant culture so "0.5" parses in any locale; wait 1 plays 1 / 0.02 = 50
				// frames.
				if (_words.Length != 2 || !float.TryParse(_words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out t_value)) return false;
				Engine.Play(t_value);
				return true;
			case "axis":
				// The name may hold a space, as Mouse X does.
				if (_words.Length < 3 || !float.TryParse(_words[_words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out t_value)) return false;
				Input.SetAxis(string.Join(" ", _words, 1, _words.Length - 2), t_value);
				return true;
			case "key":
				if (_words.Length != 2 || !Enum.TryParse(_words[1], out t_key)) return false;
				Input.TapKey(t_key);
				// 0.04 s is two frames: the tap is down on the first and up on the second, so it
				// is released before the next command.
				Engine.Play(0.04f);
				return true;
			case "button":
				if (_words.Length != 2) return false;
				Input.TapButton(_words[1]);
				Engine.Play(0.04f);
				return true;
			case "gamepad":
				if (_words.Length == 1) Input.UnplugGamepad();
				else Input.PlugGamepad(string.Join(" ", _words, 1, _words.Length - 1));
				return true;
			case "show":
				if (_words.Length != 1) return false;
				Show(_scene);
				return true;
		}
		return false;
	}

	// Visible: active, and every CanvasGroup on it and above it has alpha over 0.
	static bool Visible(Behaviour _b)
	{
		if (!_b.enabled || !_b.gameObject.activeInHierarchy) return false;
		for (Transform t = _b.transform; t != null; t = t.parent)
		{
			CanvasGroup t_group = t.GetComponent<CanvasGroup>();
			// Objects with no CanvasGroup anywhere above them count as visible.
			if (t_group != null && t_group.alpha <= 0f) return false;
		}
		return true;
	}

	static void Show(GameScene _scene)
	{
		foreach (Text t_text in UnityEngine.Object.FindObjectsOfType<Text>())
			if (Visible(t_text)) Console.WriteLine("text: " + t_text.text);
		foreach (Image t_image in UnityEngine.Object.FindObjectsOfType<Image>())
			if (Visible(t_image)) Console.WriteLine("image: " + t_image.name);
		FPlayerMovement t_movement = _scene.player.GetComponent<FPlayerMovement>();
		Console.WriteLine("player: " + _scene.player.transform.position + " " + t_movement.actual_state);
		float t_volume;
		_scene.audio.audio_mixer.GetFloat("Volume", out t_volume);
		// One decimal, with a dot in any locale.
		Console.WriteLine("volume: " + t_volume.ToString("F1", CultureInfo.InvariantCulture) + " dB");
	}
}
