/*
 * Plays the opening move and mask sequence. Start blocks player movement and look, and the
 * cinematic waits in STAND_BY until StartMoving is called. GOING_FORWARD eases the object 8 units
 * along world z over 8 seconds, then triggers the mask animation. PUTTING_ON_MASK waits 4 seconds,
 * and NO_INTRO, entered once, clears the fade, hides the mask and gives control back. Pressing 0
 * jumps to NO_INTRO from any state.
 */
using UnityEngine;
using UnityEngine.UI;

public class FIntroCinematic : MonoBehaviour {

    public Image logo;
    public GameObject cinematic_player;
    public Animator mask_animator;
    private Fading fading;
    public GameObject mask_go;

    private float elapsed_time;
    private float total_time = 3f;
    private float title_time = 4f;
    /// <summary>
    /// Duration in seconds of the forward move; perc reaches 1 when elapsed_time equals it.
    /// </summary>
    private float move_time = 8f;
    private float distance = 8f;
    private float speed;
    private float fixed_time = 2f;
    /// <summary>
    /// Makes the NO_INTRO cleanup run on one frame only, though the state then stays NO_INTRO.
    /// </summary>
    private bool once;
    private float z;
    private float perc;
    private Vector3 init_pos;

     public enum CinematicState
    {
        STAND_BY,
        GOING_FORWARD,
        PUTTING_ON_MASK,
        NO_INTRO
    }
    public CinematicState cinematic_state;



	void Start () 
    {
        cinematic_state = CinematicState.STAND_BY;
        speed = distance / total_time;
        Singleton.Instance.Movement.ChangeState(FPlayerMovement.State.BLOCKED);
        Singleton.Instance.PlayerLook.ChangeState(FMouseLook.State.BLOCKED);
        if(GetComponent<Fading>() != null)
        {
            fading = GetComponent<Fading>();
        }

        // Movement is added to this start point each frame, so z is an offset and never
        // accumulates.
        init_pos = transform.position;
	}

	void Update () 
    {
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            cinematic_state = CinematicState.NO_INTRO;
        }
	    switch(cinematic_state)
        {
            case CinematicState.STAND_BY:
                break;
            case CinematicState.GOING_FORWARD:
                MovingPlayer();
                break;
            case CinematicState.PUTTING_ON_MASK:
                elapsed_time += Time.deltaTime;
                if (elapsed_time >= title_time)
                {
                    cinematic_state = CinematicState.NO_INTRO;   
                    elapsed_time = 0f;
                }
                break;
            case CinematicState.NO_INTRO:
                if (!once)
                {
                    once = true;
                    fading.alpha = 0f;
                    fading.fade_in = false;
                    fading.fade_out = false;
                    mask_go.SetActive(false);
                    Singleton.Instance.Movement.ChangeState(FPlayerMovement.State.NORMAL);
                    Singleton.Instance.PlayerLook.ChangeState(FMouseLook.State.NORMAL);
                }
                break;
            default:
                break;
        }
	}

    void MovingPlayer()
    {
        elapsed_time += Time.deltaTime;

        perc = elapsed_time/move_time;
        // Smootherstep 6t^5 - 15t^4 + 10t^3 starts and ends with zero speed. For example, at 2 s t
        // = 0.25 gives about 0.104, so z is about 0.83; at 4 s t = 0.5 gives 0.5, so z is 4.
        perc = perc*perc*perc*(perc*(6f*perc-15f)+10); // quintic

        // Mathf.Lerp clamps its factor to 0..1, so a last frame that overshoots move_time still
        // stops exactly at distance.
        z = Mathf.Lerp(0,distance, perc);

        transform.position = init_pos + new Vector3(0f,0f,z);

        if (elapsed_time >= move_time)
        {
            // Cleared so that PUTTING_ON_MASK counts its 4 seconds from zero.
            elapsed_time = 0f;
            mask_animator.SetTrigger("PutOn");
            cinematic_state = CinematicState.PUTTING_ON_MASK;
        }
    }

    public void PutOffMask()
    {
        mask_animator.SetTrigger("PutOff");
    }

    public void StartMoving()
    {
        cinematic_state = CinematicState.GOING_FORWARD;
    }
}
