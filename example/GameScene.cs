/*
 * Assembles the whole game world in code, so the program runs without a scene file. Build resets
 * the engine, then BuildAll works in a fixed order: floor and start point, the player rig, the
 * canvas through BuildUI, the managers, then BuildLevel, which places doors and judges and ends
 * with BuildLine. The order carries data: the managers take the credits and white fade that
 * BuildUI stores in fields, and the line takes the last door that BuildLevel added to doors.
 * Positions are world coordinates, and private inspector fields are filled by reflection through
 * Set.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The engine's part that a scene file would hold: builds every object of the game in code, with
/// the inspector values its scripts read. The path runs along +z: the start, the first door, four
/// judges each followed by the door it unlocks, then the line of initiates.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Handles kept after building; Program reads player and audio from here in its show command.
	/// </summary>
	public GameObject player;
	public GameObject player_camera;
	public GameObject mask;
	/// <summary>
	/// Filled in creation order: Door1, then Door2 to Door5 as each judge is made, so the last
	/// entry is the door after the fourth judge.
	/// </summary>
	public List<FInteractiveDoor> doors = new List<FInteractiveDoor>();
	public List<FInteractiveJudge> judges = new List<FInteractiveJudge>();
	public FLineLogic line;
	public FLogo logo;
	public FCaller debug_caller;
	public FUIQuestionManager question_ui;
	public FSplash splash;
	public FCreditsManager credits;
	public FAlphaTweens white_fade;
	public FAudioManager audio;

	public static GameScene Build()
	{
		// Reset empties the engine's object lists, input and random seed, so a second Build starts
		// from an empty world instead of adding a second copy.
		Engine.Reset();
		GameScene t_scene = new GameScene();
		t_scene.BuildAll();
		return t_scene;
	}

	// Private [SerializeField] fields are set the way the engine's loader sets them.
	static void Set(object _target, string _field, object _value)
	{
		// A misspelt field name makes GetField return null and this line throw; the boxed value
		// must match the field type, so line_size needs an int 6, not 6f.
		_target.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(_target, _value);
	}

	/// <summary>
	/// The position is set while the object has no parent, and in Unity assigning transform.parent
	/// keeps the world position, so every position passed here is a world position.
	/// </summary>
	static GameObject Make(string _name, Transform _parent, Vector3 _position)
	{
		GameObject t_go = new GameObject(_name);
		t_go.transform.position = _position;
		if (_parent != null) t_go.transform.parent = _parent;
		return t_go;
	}

	static BoxCollider Box(GameObject _go, Vector3 _size, bool _trigger)
	{
		BoxCollider t_box = _go.AddComponent<BoxCollider>();
		t_box.size = _size;
		t_box.isTrigger = _trigger;
		return t_box;
	}

	/// <summary>
	/// The CanvasGroup is added before FAlphaTweens, whose Awake looks it up with GetComponent.
	/// Alpha 0 hides the object and all its children from Program's visibility check.
	/// </summary>
	static FAlphaTweens Faded(string _name, Transform _parent, float _alpha, bool _text, bool _image)
	{
		GameObject t_go = Make(_name, _parent, Vector3.zero);
		t_go.AddComponent<CanvasGroup>().alpha = _alpha;
		FAlphaTweens t_tweens = t_go.AddComponent<FAlphaTweens>();
		if (_text) t_go.AddComponent<Text>();
		if (_image) t_go.AddComponent<Image>();
		return t_tweens;
	}

	void BuildAll()
	{
		// Centred at z 60 and 200 long, it covers z -40 to 160; 1 high around y -0.5, its top face
		// is at y 0.
		GameObject t_floor = Make("Floor", null, new Vector3(0f, -0.5f, 60f));
		Box(t_floor, new Vector3(40f, 1f, 200f), false);
		GameObject t_start = Make("PlayerStart", null, new Vector3(0f, 1f, 0f));

		// The player: movement and look are created before the intro, whose Start blocks them.
		player = Make("Player", null, new Vector3(0f, 1f, 0f));
		player.tag = "Player";
		Box(player, new Vector3(1f, 2f, 1f), false);
		player.AddComponent<Rigidbody>();
		player.AddComponent<FPlayerManager>();
		FPlayerMovement t_movement = player.AddComponent<FPlayerMovement>();
		FPlayerInteraction t_interaction = player.AddComponent<FPlayerInteraction>();
		// In Unity "Default" is layer 0, so both masks are 1 and the ground and interaction rays
		// hit only objects on that layer.
		t_movement.mask_ground = 1 << LayerMask.NameToLayer("Default");
		t_interaction.mask_ray = 1 << LayerMask.NameToLayer("Default");
		t_movement.bob = Make("Bob", player.transform, new Vector3(0f, 1.6f, 0f));
		t_movement.bob.AddComponent<Animation>();
		// The bob is at world y 1.6, 0.6 above the player's pivot at y 1; the camera gets the same
		// world point, so it sits at the bob's origin.
		player_camera = Make("Camera", t_movement.bob.transform, new Vector3(0f, 1.6f, 0f));
		player_camera.tag = "MainCamera";
		player_camera.AddComponent<Camera>();
		player_camera.AddComponent<FMouseLook>();
		player_camera.AddComponent<EnableCameraDepthInForward>();
		// At world (0, 1.6, 0.2) the mask sits 0.2 in front of the camera.
		mask = Make("Mask", player_camera.transform, new Vector3(0f, 1.6f, 0.2f));
		Animator t_mask_animator = mask.AddComponent<Animator>();
		FIntroCinematic t_intro = player.AddComponent<FIntroCinematic>();
		t_intro.cinematic_player = player;
		t_intro.mask_go = mask;
		t_intro.mask_animator = t_mask_animator;
		Fading t_fading = player.AddComponent<Fading>();
		t_fading.fadeOutTexture = new Texture2D(1, 1);
		t_fading.fade_in = true;

		// Must run before the managers: it sets credits and white_fade, which FGameManager
		// receives just below; built later, those would be null.
		BuildUI(t_intro);

		// The managers.
		GameObject t_managers = Make("Managers", null, Vector3.zero);
		FGameManager t_game = t_managers.AddComponent<FGameManager>();
		t_game.initial_pos = t_start.transform;
		t_game.player_animator = t_mask_animator;
		t_game.text_cursor = new Texture2D(1, 1);
		t_game.credits_manager = credits;
		t_game.fade_white = white_fade;
		InputManager t_input = t_managers.AddComponent<InputManager>();
		t_input.list_button_inputs.AddRange(new string[] { "Interact", "TopAnswer", "LeftAnswer", "RightAnswer" });
		t_input.list_axis.Add("Vertical");
		audio = t_managers.AddComponent<FAudioManager>();
		audio.audio_mixer = new AudioMixer("Master", "Music", "SFX");
		t_managers.AddComponent<FQuestionManager>();
		t_managers.AddComponent<FFinalJudgeManager>();
		// The dialogue file is read from the program's own folder; if it is missing, ReadAllText
		// throws and Build stops before any door or judge exists.
		string t_dialogue = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "dialogue.xml"));
		t_managers.AddComponent<TestingXML>().xml_text_asset = new TextAsset(t_dialogue);

		BuildLevel();
	}

	void BuildUI(FIntroCinematic _intro)
	{
		Transform t_canvas = Make("Canvas", null, Vector3.zero).transform;

		// The logo starts at alpha 0 under a background at 1; because visibility checks every
		// parent group, the logo can show only while the background is above 0.
		FAlphaTweens t_background = Faded("SplashBackground", t_canvas, 1f, false, true);
		FAlphaTweens t_logo = Faded("SplashLogo", t_background.transform, 0f, false, true);
		splash = t_background.gameObject.AddComponent<FSplash>();
		splash.alpha_tweens_bakcground = t_background;
		splash.alpha_tweens_splash = t_logo;
		splash.intro_cinematic = _intro;
		_intro.logo = t_logo.GetComponent<Image>();

		// The question UI: child 0 is the panel that is shown and hidden as a whole.
		GameObject t_question_root = Make("QuestionUI", t_canvas, Vector3.zero);
		// The panel is at 1, but Question and Answers start at 0, so the three answer panels made
		// at alpha 1 stay hidden through their Answers parent.
		FAlphaTweens t_panel = Faded("QuestionPanel", t_question_root.transform, 1f, false, false);
		FAlphaTweens t_question = Faded("Question", t_panel.transform, 0f, true, false);
		FAlphaTweens t_answers = Faded("Answers", t_panel.transform, 0f, false, false);
		question_ui = t_question_root.AddComponent<FUIQuestionManager>();
		question_ui.question_panel = t_question.gameObject;
		question_ui.answers_panel = t_answers.gameObject;
		question_ui.top_answer_panel = Faded("TopAnswer", t_answers.transform, 1f, true, false).gameObject;
		question_ui.left_answer_panel = Faded("LeftAnswer", t_answers.transform, 1f, true, false).gameObject;
		question_ui.right_answer_panel = Faded("RightAnswer", t_answers.transform, 1f, true, false).gameObject;

		GameObject t_final_root = Make("FinalJudgeUI", t_canvas, Vector3.zero);
		// FinalPanel has no CanvasGroup, so only the Sentence group, starting at 0, hides the
		// final text.
		GameObject t_final_panel = Make("FinalPanel", t_final_root.transform, Vector3.zero);
		t_final_root.AddComponent<FUIFinalJudge>().alpha_panel = Faded("Sentence", t_final_panel.transform, 0f, true, false);

		GameObject t_credits = Make("Credits", t_canvas, Vector3.zero);
		FAlphaTweens t_credits_panel = Faded("CreditsPanel", t_credits.transform, 0f, false, false);
		// The credits text has no group of its own; it appears only as CreditsPanel fades in.
		GameObject t_credits_text = Make("CreditsText", t_credits_panel.transform, Vector3.zero);
		t_credits_text.AddComponent<Text>().text = "Credits";
		credits = t_credits.AddComponent<FCreditsManager>();
		credits.alpha_tweens_credits = t_credits_panel;
		credits.rect_transform = t_credits_text.AddComponent<RectTransform>();

		// Both start at alpha 0, so neither shows until faded.
		white_fade = Faded("WhiteFade", t_canvas, 0f, false, true);
		FAlphaTweens t_debug = Faded("DebugPanel", t_canvas, 0f, false, true);
		debug_caller = t_debug.gameObject.AddComponent<FCaller>();
		debug_caller.alpha_tweens = t_debug;
	}

	FInteractiveDoor MakeDoor(string _name, float _z, bool _locked)
	{
		// Turned to face the player coming along +z, so he reaches its front first.
		GameObject t_door = Make(_name, null, new Vector3(0f, 1.5f, _z));
		// A half turn about y.
		t_door.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		// Local size 6 by 2.9 by 4 around y 1.5 spans y 0.05 to 2.95; for Door1 at z 12 it spans z
		// 10 to 14.
		Box(t_door, new Vector3(6f, 2.9f, 4f), true);
		// Made at the door's own world position, so the leaf has no local offset.
		Make(_name + "Leaf", t_door.transform, new Vector3(0f, 1.5f, _z)).AddComponent<Animator>();
		FInteractiveDoor t_interactive = t_door.AddComponent<FInteractiveDoor>();
		// 66150 samples at 44100 Hz on one channel give a 1.5 s clip.
		t_interactive.door_sound = AudioClip.Create("door_fx", 66150, 1, 44100, false);
		// Only Door1 is built unlocked; Door2 to Door5 start with both flags false.
		t_interactive.can_interact = !_locked;
		t_interactive.initial_interact = !_locked;
		doors.Add(t_interactive);
		return t_interactive;
	}

	FInteractiveJudge MakeJudge(string _name, float _z)
	{
		// The controller turns the parent toward the player; the judge itself sits at its origin.
		GameObject t_root = Make(_name, null, new Vector3(2.5f, 1f, _z));
		GameObject t_judge = Make(_name + "Body", t_root.transform, new Vector3(2.5f, 1f, _z));
		// 8 wide around x 2.5 spans x -1.5 to 6.5, reaching across the centre line the player
		// walks; z spans 3 either side of the judge.
		Box(t_judge, new Vector3(8f, 1.9f, 6f), true);
		FInteractiveJudge t_interactive = t_judge.AddComponent<FInteractiveJudge>();
		t_judge.AddComponent<FJudgeManager>();
		t_judge.AddComponent<FJudgeSounds>();
		AudioSource t_voice = t_judge.AddComponent<AudioSource>();
		// 220500 samples at 44100 Hz give a 5 s clip; playOnAwake off keeps it silent until
		// played.
		t_voice.clip = AudioClip.Create("judge_voice", 220500, 1, 44100, false);
		t_voice.playOnAwake = false;
		t_judge.AddComponent<FJudgeController>();
		t_judge.AddComponent<FJudgeAnimator>();
		t_judge.AddComponent<Animator>();
		judges.Add(t_interactive);
		return t_interactive;
	}

	void BuildLevel()
	{
		FInteractiveDoor t_first = MakeDoor("Door1", 12f, false);
		GameObject t_candles = Make("Candles", null, new Vector3(0f, 1f, 15f));
		// Inactive from the start, so its components are not woken until something activates it.
		t_candles.SetActive(false);
		t_first.list_objects_to_show.Add(t_candles);

		GameObject t_logo = Make("Logo", null, new Vector3(0f, 3f, 16f));
		t_logo.AddComponent<Renderer>().materials = new Material[] { new Material("LogoFront"), new Material("LogoBack") };
		logo = t_logo.AddComponent<FLogo>();
		logo.puerta_inicial = t_first;

		for (int i = 0; i < 4; i++)
		{
			// Judges stand at z 20, 36, 52 and 68 and their doors at 28, 44, 60 and 76: each door
			// 8 past its judge and 8 before the next judge.
			FInteractiveJudge t_judge = MakeJudge("Judge" + (i + 1), 20f + 16f * i);
			t_judge.door_unlock = MakeDoor("Door" + (i + 2), 28f + 16f * i, true);
		}
		// One head bone follows the player, within its angle.
		GameObject t_head = Make("Head", judges[0].transform, judges[0].transform.position + new Vector3(0f, 0.8f, 0f));
		t_head.AddComponent<SBoneModifier>().target_bone = player.transform;

		BuildLine();
	}

	void BuildLine()
	{
		// The prefab stays inactive outside the play; the line copies it.
		GameObject t_initiate = Make("Initiate", null, new Vector3(0f, 1f, -60f));
		t_initiate.SetActive(false);
		Box(t_initiate, new Vector3(1f, 2f, 1f), false);
		t_initiate.AddComponent<Rigidbody>();
		t_initiate.AddComponent<FInitiateMovement>();
		// in_line_speed is set through Set, so it is reached by reflection.
		Set(t_initiate.AddComponent<FInitiateBehaviour>(), "in_line_speed", 2f);

		GameObject t_trigger = Make("PlayerLineTrigger", null, new Vector3(0f, 1f, -50f));
		Box(t_trigger, new Vector3(2f, 1.9f, 2f), true);
		t_trigger.AddComponent<FPlayerLineTrigger>();

		GameObject t_walls = Make("LineWalls", null, new Vector3(0f, 1f, 88f));
		// Walls at x -3 and 3, each 1 thick, leave a gap of 5 between inner faces at x -2.5 and
		// 2.5, for z 78 to 98, 3 high.
		Box(Make("WallLeft", t_walls.transform, new Vector3(-3f, 1f, 88f)), new Vector3(1f, 3f, 20f), false);
		Box(Make("WallRight", t_walls.transform, new Vector3(3f, 1f, 88f)), new Vector3(1f, 3f, 20f), false);

		List<GameObject> t_stairs = new List<GameObject>();
		for (int i = 0; i < 3; i++)
			t_stairs.Add(Make("Stair" + i, null, new Vector3(4f, 1f + 2f * i, 97f + 3f * i)));

		GameObject t_line = Make("Line", null, new Vector3(0f, 1f, 92f));
		line = t_line.AddComponent<FLineLogic>();
		// Room for the initial four, one spawn and the player, so whoever joins finds a free slot.
		Set(line, "line_size", 6);
		Set(line, "number_of_positions", 4);
		Set(line, "offset_between_points", 1.5f);
		Set(line, "initiate", t_initiate);
		Set(line, "player_line_trigger", t_trigger);
		Set(line, "judging_position", Make("JudgingPosition", null, new Vector3(0f, 1f, 95f)).transform);
		Set(line, "side_positions", new List<GameObject> { Make("SideSpawn", null, new Vector3(6f, 1f, 88f)) });
		Set(line, "stairs_bad", t_stairs);
		Set(line, "colliders", t_walls);
		// The last door in the list is Door5 at z 76, which exists only because BuildLevel has run
		// its loop before calling BuildLine.
		line.puerta_final = doors[doors.Count - 1];
	}
}
