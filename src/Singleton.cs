/*
 * Holds one lazily created registry of references to the game's managers. Each MonoBehaviour
 * writes itself into its property in Awake, and the others read those properties in Start or
 * later. Reading a property before its owner's Awake returns null. The setters do no checks, so a
 * second registration replaces the first.
 */
using UnityEngine;

public class Singleton 
{
	/// <summary>
	/// Private, so Instance is the only way to get the object.
	/// </summary>
	private Singleton(){}
	private static Singleton instance = null;

	private FPlayerMovement p_movement;
	public FPlayerMovement Movement
	{
		get {return p_movement;}
		set {p_movement = value;}
	}

	private FMouseLook mouse_look;
	public FMouseLook PlayerLook
	{
		get { return mouse_look; }
		set {mouse_look = value;}
	}

	private InputManager input_manager;
	public InputManager InputManager
	{
		get { return input_manager; }
		set {input_manager = value;}
	}

	private FPlayerManager player_manager;
	public FPlayerManager PlayerManager
	{
		get { return player_manager; }
		set {player_manager = value;}
	}

	private FGameManager game_manager;
	public FGameManager GameManager
	{
		get { return game_manager; }
		set {game_manager = value;}
	}

	private FQuestionManager question_manager;
	public FQuestionManager QuestionManager
	{
		get { return question_manager; }
		set {question_manager = value;}
	}

	private FUIQuestionManager ui_question;
	public FUIQuestionManager UI_Question
	{
		get { return ui_question; }
		set {ui_question = value;}
	}

    private FLineLogic line_logic;
    public FLineLogic LineLogic
    {
        get { return line_logic; }
        set {line_logic = value;}
    }

    private FAudioManager audio_manager;
    public FAudioManager AudioManager
    {
        get {return audio_manager;}
        set {audio_manager = value;}
    }

    private FFinalJudgeManager final_judge;
    public FFinalJudgeManager FinalJudge
    {
        get {return final_judge;}
        set {final_judge = value;}
    }

    private FUIFinalJudge final_ui;
    public FUIFinalJudge FinalUI
    {
        get {return final_ui;}
        set {final_ui = value;}
    }

    private FCreditsManager credits_manager;
    public FCreditsManager CreditsManager
    {
        get {return credits_manager;}
        set {credits_manager = value;}
    }

    // Si hay una instancia de la clase la devuelve, 
    // sino, te la crea y te la devuelve
    public static Singleton Instance
    {
        get
		{
			// On the first access instance is null and a new Singleton is created; every later
			// access returns that same object.
			if (instance==null)
			{
				instance = new Singleton();
			}
            return instance;
        }
    }
}
