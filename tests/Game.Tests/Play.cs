using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene that the start builds as a player would: time, held axes and taps.
/// </summary>
public static class Play
{
	// Plays the whole intro until it hands over control, the player at z=8.
	public static GameScene Intro(GameScene _scene)
	{
		Engine.Step();
		Assert.True(Until(() => Singleton.Instance.Movement.actual_state == FPlayerMovement.State.NORMAL, 25f));
		return _scene;
	}

	// Alpha0 hands over control at once, the player at z=0; the splash still starts the intro walk
	// about 9 s in, which pulls him back, so longer walks play the intro instead.
	public static GameScene SkipIntro()
	{
		GameScene t_scene = GameScene.Build();
		Engine.Step();
		Key(KeyCode.Alpha0);
		return t_scene;
	}

	public static void Key(KeyCode _key)
	{
		Input.TapKey(_key);
		Engine.Play(0.04f);
	}

	public static void Button(string _name)
	{
		Input.TapButton(_name);
		Engine.Play(0.04f);
	}

	// Walks forward until the player's z passes the given value.
	public static void WalkTo(GameScene _scene, float _z)
	{
		Input.SetAxis("Vertical", 1f);
		for (int i = 0; i < 10000 && _scene.player.transform.position.z < _z; i++) Engine.Step();
		Input.SetAxis("Vertical", 0f);
	}

	// Plays until the condition holds, at most the given seconds; false if it never did.
	public static bool Until(System.Func<bool> _condition, float _seconds)
	{
		for (int i = 0; i < _seconds / Time.deltaTime; i++)
		{
			if (_condition()) return true;
			Engine.Step();
		}
		return _condition();
	}
}
