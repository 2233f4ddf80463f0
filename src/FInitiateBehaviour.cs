/*
 * Moves one figure through the queue that FLineLogic keeps: walking to the line, waiting in it,
 * being first, and then climbing stairs. Each frame the figure finds itself in the shared LineList
 * and picks its target from its index. FInitiateMovement does the walking and calls EvaluateState
 * when the figure arrives, and EvaluateState advances the state. FLineLogic's MoveLineEvent makes
 * every subscribed figure walk to its current target.
 */
using System.Collections.Generic;
using UnityEngine;

public class FInitiateBehaviour : MonoBehaviour
{
    public enum MYSTATE
    {
        INLINE,
        GOINGTOLINE,
        DEFAULT,
        FIRSTINLINE,
        PLAYERTOLINE,
        STAIRS
    };
    /// <summary>
    /// FLineLogic sets this right after Instantiate. Start runs later, so Start sees that value.
    /// </summary>
    public MYSTATE current_state; 

    private FInitiateMovement movement;

    private FLineLogic line;

    [SerializeField]
    private Vector3 target_pos;
    [SerializeField]
    private float base_speed;
    [SerializeField]
    private float in_line_speed;
    /// <summary>
    /// Stays at its last value whenever SetMyTarget does not find this object in LineList.
    /// </summary>
    [SerializeField]
    private int place_in_line = -1;
    private bool in_range;
    private bool im_player;
    private bool waiting_for_player;

    private List<GameObject> my_stairs = new List<GameObject>();
    private int current_stair_wp = 0;
	
    public Vector3 TargetPos
    {
        get { return target_pos; }
        set { target_pos = value; }
    }
    public int PlaceInLine
    {
        get { return place_in_line; }
        set { place_in_line = value; }
    }
    public float BaseSpeed
    {
        get { return base_speed; }
        set { base_speed = value; }
    }
    public float InLineSpeed
    {
        get { return in_line_speed; }
        set { in_line_speed = value; }
    }
    public bool ImPlayer
    {
        get { return im_player; }
        set { im_player = value; }
    }
    public bool WaitingForPlayer
    {
        get { return waiting_for_player; }
        set { waiting_for_player = value; }
    }

    void Awake()
    {
        movement = GetComponent<FInitiateMovement>();
    }

	// Use this for initialization
	void Start ()
    {
        line = Singleton.Instance.LineLogic;

        if (line.MoveLineEvent != null)
        {
            line.MoveLineEvent.AddListener(MoveToPosition);
        }

        movement = GetComponent<FInitiateMovement>();

        // The speed set on FInitiateMovement replaces the serialized base_speed.
        base_speed = movement.Speed;
        
        // Runs before the branches because MoveOnSpawn and PlayerEntersLine index LinePositions
        // with place_in_line. For example, a figure added as the fourth entry gets index 3 and
        // walks to LinePositions[3].
        SetMyTarget();
        if (ImPlayer)
        {
            PlayerEntersLine();
        }
        else if (current_state == MYSTATE.DEFAULT)
        {
            MoveOnSpawn();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        SetMyTarget();
        SetMySpeed();
	}


    /// <summary>
    /// Speed is applied at once instead of waiting for the next Update.
    /// </summary>
    private void ChangeState(MYSTATE _state)
    {
        current_state = _state;
        SetMySpeed();
    }

    public void SetMySpeed()
    {
        // DEFAULT, PLAYERTOLINE and STAIRS leave the current speed unchanged.
        switch (current_state)
        {
            case MYSTATE.GOINGTOLINE:
                movement.Speed = base_speed;
                break;
            case MYSTATE.INLINE:
                movement.Speed = in_line_speed;
                break;
            case MYSTATE.FIRSTINLINE:
                movement.Speed = base_speed;
                break;
            default:
                break;
        }
    }

    public void SetMyTarget()
    {
        // Index 0 targets the judging position and index i targets the slot one ahead, so index 2
        // goes to LinePositions[1]. If the object is missing from the list, target and place stay
        // as they were.
        for (int i = 0; i < line.LineList.Count; i++)
        {
            if (gameObject == line.LineList[i])
            {
                if (i == 0)
                {
                    target_pos = line.JudgingPosition.position;
                }
                else
                {
                    target_pos = line.LinePositions[i - 1].transform.position;
                }
                place_in_line = i;
            }
        }
    }
    public void MoveToPosition()
    {
        // Figures on the stairs ignore line moves, so a MoveLineEvent does not pull them back
        // toward the queue.
        if (current_state == MYSTATE.STAIRS) return;
        // SetDir flattens the target to the figure's height, while MoveUpStairs uses SetDir3D to
        // keep the stair's height.
        movement.SetDir(target_pos, EvaluateState);
    }

    public void MoveUpStairs()
    {
        movement.SetDir3D(target_pos, EvaluateState);
    }

    public void MoveOnSpawn()
    {
        ChangeState(MYSTATE.GOINGTOLINE);
        target_pos = line.LinePositions[place_in_line].transform.position;
        movement.SetDir(target_pos, EvaluateState);
    }

    public void PlayerEntersLine()
    {
        ChangeState(MYSTATE.GOINGTOLINE);
        target_pos = line.LinePositions[place_in_line].transform.position;
        movement.SetDir(target_pos, EvaluateState);
    }

    public void EvaluateState()
    {
        // The index is refreshed first so the state checks below use the current place in line.
        SetMyTarget();
        switch(current_state)
        {
            case MYSTATE.GOINGTOLINE:  
                GoInLine();
                break;
            case MYSTATE.INLINE:
                CheckIfFirstPlace();
                movement.Speed = in_line_speed;
                break;
            case MYSTATE.DEFAULT:
                break;
            case MYSTATE.FIRSTINLINE:               
                if (ImPlayer)
                {
                    // The player's figure hands control to the final judge's dialogue. Destroy
                    // takes effect at the end of the frame, so the lines after it still run.
                    if (GetComponent<FInitiateMovement>() != null)
                    {
                        Destroy(GetComponent<FInitiateMovement>());
                    }
                    if (GetComponent<FInitiateBehaviour>() != null)
                    {
                        Destroy(GetComponent<FInitiateBehaviour>());
                    }

                    Singleton.Instance.FinalJudge.StartDialogue();
                    line.ActivateColliders();
                }
                else
                {
                    // An NPC at the front waits 3 seconds, then heads for the stairs.
                    Invoke("NpcRecievesJudgement", 3f);
                }
                break;
            case MYSTATE.PLAYERTOLINE:
                CheckIfFirstPlace();
                break;
            case MYSTATE.STAIRS:
                // The index is increased and then compared with Count - 1. With 3 waypoints, the
                // figure walks to 0, then 1, and on reaching 1 the index becomes 2, so it is
                // destroyed.
                current_stair_wp++;
                if(current_stair_wp < my_stairs.Count - 1)
                {
                    target_pos = my_stairs[current_stair_wp].transform.position;
                    MoveUpStairs();
                }
                else
                {
                    Destroy(gameObject);
                }
                break;
            default:
                break;
        }
    }
   
    private void NpcRecievesJudgement()
    {
        DoStairs();
    }

    private void GoInLine()
    {
        ChangeState(MYSTATE.INLINE);
    }

    private void FirstPlace()
    {
        ChangeState(MYSTATE.FIRSTINLINE);
    }

    private void CheckIfFirstPlace()
    {
        if (place_in_line == 0)
        {
            if(ImPlayer)
            {
                // Only the player speeds back up to base_speed when reaching the front.
                movement.Speed = base_speed; 
            }
            FirstPlace();
        }
    }

    private void DoStairs()
    {
        ChangeState(MYSTATE.STAIRS);
        current_stair_wp = 0;
        // my_stairs is the same list object as line.StairsBad, not a copy. If the list is empty,
        // the figure stays in STAIRS without moving.
        my_stairs = line.StairsBad;
        if (my_stairs.Count > 0)
        {
            target_pos = my_stairs[current_stair_wp].transform.position;

            MoveUpStairs();
        }
    }
}
