/*
 * Each test builds its own GameScene, drives it by setting virtual axes, keys and gamepads through
 * Input and advancing simulated time with Engine.Step, Engine.Play or the Play helpers, then
 * checks what the game scripts did. Axes and keys are set before the time they should act on is
 * played, because the scripts read them during the steps. Recorder components attached with Listen
 * turn the input messages an object receives into one string, so routing and order are checked by
 * a single comparison. The intro tests run the scene from its start, while most rule tests begin
 * from Play.SkipIntro so the player already has control.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The splash and intro, walking and looking, input routing, the debug fade and overlays, and the
/// input rules they rest on.
/// </summary>
public class IntroInputTests
{
	// Notes the input messages its object receives, in order.
	class Recorder : MonoBehaviour
	{
		/// <summary>
		/// Each message adds its name and a trailing space, so expected strings end with a space
		/// and an empty string means nothing arrived.
		/// </summary>
		public string got = "";
		void OnInputInteractDown() { got += "InteractDown "; }
		void OnInputInteractUp() { got += "InteractUp "; }
		void OnInputVerticalDown() { got += "VerticalDown "; }
		void OnInputVerticalUp() { got += "VerticalUp "; }
	}

	/// <summary>
	/// The recorder sits beside the object's own scripts and is called by name like them, so it
	/// gets the same input messages they are sent.
	/// </summary>
	static Recorder Listen(GameObject _go)
	{
		return _go.AddComponent<Recorder>();
	}

	// ---------- Jobs ----------

	[Fact]
	public void SplashFadesThenIntroWalksMasksAndHandsOver()
	{
		GameScene t_scene = GameScene.Build();
		CanvasGroup t_logo = t_scene.splash.alpha_tweens_splash.GetComponent<CanvasGroup>();
		Animator t_mask = t_scene.mask.GetComponent<Animator>();
		Engine.Play(1f);
		// One second in, the logo has not started to show.
		Assert.Equal(0f, t_logo.alpha);
		Assert.True(Play.Until(() => t_logo.alpha >= 1f, 6f));
		Assert.True(Play.Until(() => t_logo.alpha <= 0f, 4f));
		// The player has not moved while the logo faded in and out.
		Assert.Equal(0f, t_scene.player.transform.position.z, 2);
		Assert.True(Play.Until(() => t_mask.triggers.Contains("PutOn"), 9f));
		// The walk ends at z = 8 when the mask trigger fires; at that moment movement is still
		// BLOCKED and the head bob is stopped.
		Assert.Equal(8f, t_scene.player.transform.position.z, 2);
		Assert.Equal(FPlayerMovement.State.BLOCKED, Singleton.Instance.Movement.actual_state);
		AnimationState t_bob = Singleton.Instance.Movement.bob.GetComponent<Animation>()["HeadBob"];
		Assert.Equal(0f, t_bob.speed);
		// Control returns within 4.5 s: bob speed back to 1, look NORMAL, and the player still at
		// z = 8.
		Assert.True(Play.Until(() => Singleton.Instance.Movement.actual_state == FPlayerMovement.State.NORMAL, 4.5f));
		Assert.Equal(1f, t_bob.speed);
		Assert.Equal(FMouseLook.State.NORMAL, Singleton.Instance.PlayerLook.actual_state);
		Assert.Equal(8f, t_scene.player.transform.position.z, 2);
	}

	[Fact]
	public void PlayerWalksAlongFacingTurnsAndPitchesWithinLimitsOnlyWhenNotBlocked()
	{
		GameScene t_scene = GameScene.Build();
		FMouseLook t_look = t_scene.player_camera.GetComponent<FMouseLook>();
		Transform t_player = t_scene.player.transform;
		Input.SetAxis("Vertical", 1f);
		Input.SetAxis("Mouse X", 1f);
		Input.SetAxis("Mouse Y", 1f);
		Engine.Play(1f);
		// With forward and both mouse axes held for the first second of the intro, the player has
		// neither moved in x and z nor turned nor pitched; y is left out of the position check.
		Assert.Equal(Vector3.zero, new Vector3(t_player.position.x, 0f, t_player.position.z));
		Assert.Equal(0f, t_player.eulerAngles.y, 3);
		Assert.Equal(0f, t_look.rotation_Y);

		Input.SetAxis("Vertical", 0f);
		Input.SetAxis("Mouse Y", 0f);
		// Mouse X is still held during the skip key's step, so the yaw is read only after it is
		// released.
		Play.Key(KeyCode.Alpha0);
		Input.SetAxis("Mouse X", 0f);
		float t_yaw = t_player.eulerAngles.y;
		Input.SetAxis("Mouse X", 1f);
		Engine.Play(0.5f);
		Input.SetAxis("Mouse X", 0f);
		// 80 sensitivity * 0.02 s per step, 25 steps.
		Assert.Equal(t_yaw + 40f, t_player.eulerAngles.y, 2);

		Vector3 t_start = t_player.position;
		Input.SetAxis("Vertical", 1f);
		Engine.Play(1f);
		Input.SetAxis("Vertical", 0f);
		// One second at forward gives 2 units along the facing, so the walk speed is 2 units per
		// second; after the turn of about 40°, forward.x is about 0.64, so x moves about 1.3,
		// above 1, which shows the walk follows the turn.
		Vector3 t_step = t_player.position - t_start;
		Assert.Equal(2f * t_player.forward.x, t_step.x, 2);
		Assert.Equal(2f * t_player.forward.z, t_step.z, 2);
		Assert.True(t_step.x > 1f);

		// A second of Mouse Y up drives the pitch to maximum_Y and stops there; twice as long down
		// then crosses the whole range to minimum_Y, and forward.y beyond ±0.8 means the camera
		// points more than about 53° up or down.
		Input.SetAxis("Mouse Y", 1f);
		Engine.Play(1f);
		Assert.Equal(t_look.maximum_Y, t_look.rotation_Y);
		Assert.True(t_scene.player_camera.transform.forward.y > 0.8f);
		Input.SetAxis("Mouse Y", -1f);
		Engine.Play(2f);
		Assert.Equal(t_look.minimum_Y, t_look.rotation_Y);
		Assert.True(t_scene.player_camera.transform.forward.y < -0.8f);
	}

	[Fact]
	public void ButtonReachesFocusedPlayerAsDownThenUp()
	{
		GameScene t_scene = GameScene.Build();
		// One step lets the input manager put the player in focus before the checks.
		Engine.Step();
		InputManager t_input = Singleton.Instance.InputManager;
		Assert.Equal("Player", t_input.name_focused);
		Assert.Same(t_scene.player, t_input.GetGOFocused());
		Recorder t_player = Listen(t_scene.player);
		// Play.Button delivers a press as a Down message followed by an Up message to the focused
		// object.
		Play.Button("Interact");
		Assert.Equal("InteractDown InteractUp ", t_player.got);
	}

	[Fact]
	public void PluggingPadSwitchesToGamepadLettersAnswersAndUnpluggingBack()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		InputManager t_input = Singleton.Instance.InputManager;
		int t_changes = 0;
		t_input.OnInputChange += () => t_changes++;
		// The handler counts mode changes; mouse mode is the starting state.
		Assert.Equal(InputManager.INPUT_TYPE.MOUSE, t_input.actual_type);

		Input.PlugGamepad("Xbox Controller");
		// The switch happens on the next step: exactly one change event, and the cursor is hidden.
		Engine.Step();
		Assert.Equal(InputManager.INPUT_TYPE.GAMEPAD, t_input.actual_type);
		Assert.Equal(1, t_changes);
		Assert.False(Cursor.visible);

		Play.WalkTo(t_scene, 17f);
		Assert.True(Singleton.Instance.QuestionManager.active);
		// With a pad the answers are labelled by face buttons Y, X and B, where mouse mode labels
		// them with numbers, as the next test shows.
		Assert.StartsWith("Y. ", t_scene.question_ui.top_answer_panel.GetComponent<Text>().text);
		Assert.StartsWith("X. ", t_scene.question_ui.left_answer_panel.GetComponent<Text>().text);
		Assert.StartsWith("B. ", t_scene.question_ui.right_answer_panel.GetComponent<Text>().text);

		Input.UnplugGamepad();
		// Unplugging switches back on the next step, firing a second change and showing the cursor
		// again.
		Engine.Step();
		Assert.Equal(InputManager.INPUT_TYPE.MOUSE, t_input.actual_type);
		Assert.Equal(2, t_changes);
		Assert.True(Cursor.visible);
	}

	[Fact]
	public void InteractOnJudgeSeenFromOutsideItsRangeAsksItsQuestion()
	{
		GameScene t_scene = Play.Intro(GameScene.Build());
		FQuestionManager t_questions = Singleton.Instance.QuestionManager;
		// At z = 15 no question has opened by itself, yet Interact still reaches the judge and
		// opens its question, after which the judge can no longer be interacted with.
		Play.WalkTo(t_scene, 15f);
		Assert.False(t_questions.active);
		Play.Button("Interact");
		Assert.True(t_questions.active);
		Assert.False(t_scene.judges[0].can_interact);
		// The question shown is the first in the list, and the top answer carries the mouse-mode
		// label 1.
		Assert.Equal(t_questions.list_questions[0], t_scene.question_ui.question_panel.GetComponent<Text>().text);
		Assert.StartsWith("1. ", t_scene.question_ui.top_answer_panel.GetComponent<Text>().text);
	}

	[Fact]
	public void DebugFadeCameraDepthAndOverlayClearing()
	{
		GameScene t_scene = GameScene.Build();
		Fading t_fading = t_scene.player.GetComponent<Fading>();
		Engine.Step();
		// After one step the player camera renders a depth texture.
		Assert.Equal(DepthTextureMode.Depth, t_scene.player_camera.GetComponent<Camera>().depthTextureMode);
		Engine.Play(0.5f);
		// The start-up fade is partway at about 0.5 s and fully clear by about 1.3 s.
		Assert.InRange(t_fading.alpha, 0.1f, 0.9f);
		Engine.Play(0.8f);
		Assert.Equal(0f, t_fading.alpha);

		CanvasGroup t_debug = t_scene.debug_caller.alpha_tweens.group;
		Assert.Equal(0f, t_debug.alpha);
		// F1 fades the debug overlay in within about 4 s, holds it fully visible for at least 0.3
		// s, then fades it out.
		Play.Key(KeyCode.F1);
		Assert.True(Play.Until(() => t_debug.alpha >= 1f, 4.1f));
		Engine.Play(0.3f);
		Assert.Equal(1f, t_debug.alpha);
		Assert.True(Play.Until(() => t_debug.alpha <= 0f, 4.5f));
	}

	// ---------- Rules ----------

	// Alpha0 hands over at once, mid-walk too: the walk stops where it was and the overlay clears.
	[Fact]
	public void SkipMidWalkHandsOverAtOnce()
	{
		GameScene t_scene = GameScene.Build();
		// Waiting until the walk passes z = 2 makes the skip land in the middle of it.
		Assert.True(Play.Until(() => t_scene.player.transform.position.z > 2f, 14f));
		Play.Key(KeyCode.Alpha0);
		Assert.Equal(FPlayerMovement.State.NORMAL, Singleton.Instance.Movement.actual_state);
		Assert.Equal(FMouseLook.State.NORMAL, Singleton.Instance.PlayerLook.actual_state);
		Assert.Equal(0f, t_scene.player.GetComponent<Fading>().alpha);
		float t_z = t_scene.player.transform.position.z;
		// With no input held, a further second leaves z unchanged: the skipped walk does not
		// resume.
		Engine.Play(1f);
		Assert.Equal(t_z, t_scene.player.transform.position.z);
	}

	[Theory]
	[InlineData(0.01f, 10f)]
	[InlineData(0.5f, 100f)]
	[InlineData(5f, 200f)]
	public void SensitivityIsClampedAndSetsThePitchRate(float _value, float _sensitivity)
	{
		GameScene t_scene = Play.SkipIntro();
		// The rows give 0.01 → 10, 0.5 → 100 and 5 → 200, the two outer ones landing on the clamp
		// bounds.
		Singleton.Instance.Movement.Sensitivity = _value;
		Assert.Equal(_sensitivity, Singleton.Instance.Movement.Sensitivity);
		Input.SetAxis("Mouse Y", 1f);
		Engine.Step();
		// One step of Mouse Y at 1 pitches by sensitivity times Time.smoothDeltaTime, so the
		// clamped sensitivity is also the pitch rate per second.
		Assert.Equal(_sensitivity * Time.smoothDeltaTime, t_scene.player_camera.GetComponent<FMouseLook>().rotation_Y, 3);
	}

	[Theory]
	[InlineData("Vertical", 0.5f)]
	[InlineData("Horizontal", -100f)]
	public void GetAxisReadsOnlyListedAxes(string _name, float _expected)
	{
		Play.SkipIntro();
		Input.SetAxis("Vertical", 0.5f);
		Input.SetAxis("Horizontal", 0.5f);
		// Vertical reads back its 0.5, while Horizontal, though set to 0.5, gives -100, the value
		// GetAxis returns for a name it does not list.
		Assert.Equal(_expected, Singleton.Instance.InputManager.GetAxis(_name));
	}

	[Fact]
	public void ReceiverOnTopTakesInputSendsToParentAndDequeueRestoresThePlayer()
	{
		GameScene t_scene = Play.SkipIntro();
		InputManager t_input = Singleton.Instance.InputManager;
		Recorder t_player = Listen(t_scene.player);
		GameObject t_menu_go = new GameObject("Menu");
		Recorder t_menu = Listen(t_menu_go);
		// The menu goes on top of the receiver queue and takes the focus from the player.
		t_input.EnqueReceiver(t_menu_go);
		Assert.Equal("Menu", t_input.name_focused);

		Play.Button("Interact");
		Assert.Equal("InteractDown InteractUp ", t_menu.got);
		// While the menu is on top, the player gets nothing.
		Assert.Equal("", t_player.got);

		// Only the first two calls reach the player, the receiver under the menu: the one with no
		// object uses the focused menu, and the second names the menu. The third names the player,
		// which has nothing under it, so its InteractDown never arrives.
		t_input.SendToParent("OnInputInteractDown");
		t_input.SendToParent("OnInputInteractUp", t_menu_go);
		t_input.SendToParent("OnInputInteractDown", t_scene.player);
		Assert.Equal("InteractDown InteractUp ", t_player.got);

		// Dequeuing the menu gives the focus back to the player, and the menu receives nothing
		// more.
		t_input.DequeReceiver();
		Assert.Equal("Player", t_input.name_focused);
		Play.Button("Interact");
		Assert.Equal("InteractDown InteractUp InteractDown InteractUp ", t_player.got);
		Assert.Equal("InteractDown InteractUp ", t_menu.got);
	}

	[Theory]
	[InlineData(false, "InteractDown_mouse", "InteractDown ")]
	[InlineData(false, "InteractDown_gamepad", "")]
	[InlineData(true, "InteractDown_gamepad", "InteractDown ")]
	[InlineData(true, "InteractDown_mouse", "")]
	public void ModeSuffixedInputPassesOnlyInItsOwnMode(bool _pad, string _name, string _expected)
	{
		GameScene t_scene = Play.SkipIntro();
		Recorder t_player = Listen(t_scene.player);
		if (_pad) Input.PlugGamepad("Pad");
		// The step after plugging lets the mode switch happen before the input is sent.
		Engine.Step();
		// A name ending in _mouse or _gamepad reaches the player, without its suffix, only in that
		// mode; in the other mode nothing arrives.
		Singleton.Instance.InputManager.SendInput(_name);
		Assert.Equal(_expected, t_player.got);
	}

	// Axes are polled only with a pad; Down above 0.75, Up below 0.25, nothing in between or twice.
	[Fact]
	public void AxisPressesAboveHighAndReleasesBelowLowOnceWithPad()
	{
		GameScene t_scene = Play.SkipIntro();
		Recorder t_player = Listen(t_scene.player);
		Input.SetAxis("Vertical", 1f);
		// Without a pad, a full press and release of Vertical sends nothing.
		Engine.Play(0.1f);
		Input.SetAxis("Vertical", 0f);
		Engine.Step();
		Assert.Equal("", t_player.got);

		Input.PlugGamepad("Pad");
		// Traced: 0.1 nothing; 0.75 is not above 0.75; 0.2 nothing; 0.8 Down; 0.9 and 0.5 nothing
		// while held; 0.25 is not below 0.25; 0.8 nothing; 0.2 Up; 0.5 nothing; 0.8 Down again.
		foreach (float t_value in new float[] { 0.1f, 0.75f, 0.2f, 0.8f, 0.9f, 0.5f, 0.25f, 0.8f, 0.2f, 0.5f, 0.8f })
		{
			Input.SetAxis("Vertical", t_value);
			Engine.Step();
		}
		Assert.Equal("VerticalDown VerticalUp VerticalDown ", t_player.got);
	}

	[Fact]
	public void BlockInputStopsMessagesUntilLifted()
	{
		GameScene t_scene = Play.SkipIntro();
		Recorder t_player = Listen(t_scene.player);
		// While blocked, both halves of the press are dropped rather than queued, so after lifting
		// only the second press arrives.
		Singleton.Instance.InputManager.BlockInput = true;
		Play.Button("Interact");
		Assert.Equal("", t_player.got);
		Singleton.Instance.InputManager.BlockInput = false;
		Play.Button("Interact");
		Assert.Equal("InteractDown InteractUp ", t_player.got);
	}
}
