using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays or stops the judge's voice and talking animation. F1 and F2 control it while the player is
/// inside its trigger.
/// </summary>
public class FJudgeManager : MonoBehaviour
{
    public enum JudgeState
    {
        STARING,
        TALKING,
        UNRESPONSIVE,
    };
    private bool player_entered = false;


    private JudgeState my_state;
    public JudgeState MyState
    {
        get { return my_state; }
    }
    private bool talking;
    public bool Talking
    {
        get { return talking; }
        set { talking = value; }
    }
    private bool unresponsive;
    public bool Unresponsive
    {
        get { return unresponsive; }
        set { unresponsive = value; }
    }

    private FJudgeSounds judge_sounds;
    private FJudgeController judge_controller;
   
    // Use this for initialization
    void Start ()
    {
		if(GetComponent<FJudgeSounds>() != null)
        {
            judge_sounds = GetComponent<FJudgeSounds>();
        }

        if(GetComponent<FJudgeController>() != null)
        {
            judge_controller = GetComponent<FJudgeController>();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Keys only work while the player is inside the trigger.
        if (player_entered)
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                Talk();
                Debug.Log("PUTA");
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                ShutUp();
                Debug.Log("VIDA");
            }
        }
    }

    public void Talk()
    {
        // Sound and animation are started together, so Talking mirrors both of them.
        Talking = true;
        judge_sounds.PlayTalking();
        judge_controller.PlayTalkAnim();
    }
    
    public void ShutUp()
    {
        Talking = false;
        judge_sounds.StopTalking();
        judge_controller.StopTalkAnim();
    }

    public void React()
    {

    }

    /// <summary>
    /// Only the player's own collider sets and clears the flag, so other colliders leave it as it
    /// is.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Entra player");
        if (other.tag == "Player")
            player_entered = true;
    }

    void OnTriggerExit(Collider other)
    {
        Debug.Log("Sale player");
        if (other.tag == "Player")
            player_entered = false;
    }
}
