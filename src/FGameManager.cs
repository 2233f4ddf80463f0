/*
 * Runs the game's reset loop and a small state switch. Awake registers this object in the shared
 * Singleton and keeps the starting rotation. Start builds the two game states and hides and locks
 * the cursor, and the first Update enters the PLAYER state. A reset starts from the 6 key or from
 * ResetGame, which first shows the final sentences and then fades to white. When that fade
 * finishes, FadeInWhite calls ResetAll to restore the interactives, the player, the questions,
 * movement and look, then fades back out; ResetAfterCredits starts the same fade without the
 * sentences.
 */
using UnityEngine;
using System.Collections.Generic;

// Game Manager whole game. All call it.
// Manage game states.
public class FGameManager : MonoBehaviour {
    public Transform initial_pos;
    /// <summary>
    /// Taken in Awake, so it keeps the rotation initial_pos had at startup, while ResetAll reads
    /// initial_pos's current position.
    /// </summary>
    Quaternion initial_rot;
    public FCreditsManager credits_manager;
	private FGameState current_state;
	private bool initialized;

    public FAlphaTweens fade_white;
    public Animator player_animator;
    
    /// <summary>
    /// AddInteractive keeps entries unique, and ResetAll calls Reset on each one.
    /// </summary>
    public List<FInteractiveObject> list_interactives = new List<FInteractiveObject>();

	/// <summary>
	/// ChangeToState indexes this directly, so a GAME_STATES value with no entry throws
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<GAME_STATES,FGameState> dic_states = new Dictionary<GAME_STATES, FGameState>();
    public List<string> list_sentences = new List<string>();

	void Awake ()
	{
		Singleton.Instance.GameManager = this;
        initial_rot = initial_pos.rotation;
	}

	// Use this for initialization
	void Start ()
	{
		// FPlayerState's constructor reads Singleton.Instance.PlayerManager, which FPlayerManager
		// fills in its Awake, before any Start.
		dic_states.Add(GAME_STATES.PLAYER,new FPlayerState ());
        dic_states.Add(GAME_STATES.QUESTION, new FUIQuestionState());

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.SetCursor(this.text_cursor,Vector2.zero,CursorMode.ForceSoftware);
        Cursor.visible = false;
    }

    public void ShowCredits()
    {
        credits_manager.StartFadeIn();
    }

    public void ResetGame()
    {
        // StartResetGame runs only when the final UI invokes this callback, after the sentences.
        Singleton.Instance.FinalUI.ShowSentences(list_sentences,delegate(){
            StartResetGame();
        });
    }

    public void ResetAfterCredits()
    {
        if (fade_white != null)
        {
            // Once the fade up finishes, FadeInWhite resets the scene while the screen is fully
            // white.
            fade_white.SetCallbackOnFinished(FadeInWhite);
            fade_white.FromAlphatoTarget(0f, 1f, 2f, 3f);
        }
    }

    private void StartResetGame()
    {
        if (fade_white != null)
        {
            fade_white.SetCallbackOnFinished(FadeInWhite);
            fade_white.FromAlphatoTarget(0f, 1f, 2f, 3f);
        }
    }

    public Texture2D text_cursor;
    public void PutOffMask()
    {
        player_animator.gameObject.SetActive(true);
        player_animator.SetTrigger("PutOff");
        // Invoke finds the method by its name, so renaming DeactivateMask silently stops the hide
        // 4.2 seconds later.
        Invoke("DeactivateMask",4.2f);
    }

    void DeactivateMask()
    {
        player_animator.gameObject.SetActive(false);
    }

    void FadeInWhite()
    {
        ResetAll();
        // A 0.1 second pause at full white before FadeoutWhite fades back from 1 to 0.
        Invoke("FadeoutWhite", 0.1f);
    }

    void FadeoutWhite()
    {
        fade_white.FromAlphatoTarget(1f,0f,2f,0f);
    }

    private void ResetAll()
    {
        for (int i = 0; i < list_interactives.Count;i++)
        {
            list_interactives[i].Reset();
        }
        Singleton.Instance.PlayerManager.transform.position = initial_pos.position;
        Singleton.Instance.PlayerManager.transform.rotation = initial_rot;

        Singleton.Instance.QuestionManager.Reset();
        Singleton.Instance.Movement.LaunchFloorRay();
        // Movement and look go back to NORMAL, which also releases the BLOCKED state the intro
        // sets.
        Singleton.Instance.Movement.ChangeState(FPlayerMovement.State.NORMAL);
        Singleton.Instance.PlayerLook.ChangeState(FMouseLook.State.NORMAL);
        Singleton.Instance.CreditsManager.alpha_tweens_credits.group.alpha = 0f;
    }

    public void AddInteractive(FInteractiveObject _obj)
    {
        if (!list_interactives.Contains(_obj))
        {
            list_interactives.Add(_obj);
        }
    }
	// Update is called once per frame
	void Update () 
	{
		// Entering the first state here rather than in Start means every Start in the loaded scene
		// has already run.
		if (!initialized)
		{
			ChangeToState(GAME_STATES.PLAYER);
			initialized = true;
		}

        // Read each frame, as a key release lasts one frame, not one physics step.
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            ResetGame();
        }
	}

	// Guess? ;)
	public void ChangeToState(GAME_STATES _state)
	{
		// On the first change current_state is null, so no exit runs.
		if (current_state != null)
		{
			current_state.OnExitState();
		}
		current_state = dic_states[_state];
		current_state.OnChangeState();
	}
}

public class FGameState
{
	public virtual void OnChangeState()
	{
	}
	public virtual void OnExitState()
	{
	}
}

public class FPlayerState : FGameState
{
	private FPlayerManager player_manager;
	// Constructor
	public FPlayerState()
	{
		player_manager = Singleton.Instance.PlayerManager;
	}
	public override void OnChangeState ()
	{
		base.OnChangeState();
	}

	public override void OnExitState ()
	{
		base.OnExitState();
	}

}


public class FUIQuestionState : FGameState
{
	//Constructor
    public FUIQuestionState()
	{

	}
	public override void OnChangeState ()
	{
        
        base.OnChangeState();
	}

	public override void OnExitState ()
	{
		base.OnExitState();
	}

}
