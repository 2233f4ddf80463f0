/*
 * Turns the parent transform toward the player each frame while staring is set, and passes talk
 * start and stop on to FJudgeAnimator.
 */
using UnityEngine;

public class FJudgeController : MonoBehaviour
{
 

    private FJudgeAnimator judge_animator;
    private Transform animation_father;
    private bool staring = true;
    /// <summary>
    /// Write-only, so other code can switch staring on or off but cannot read it.
    /// </summary>
    public bool Staring
    {
        set { staring = value; }
    }

    // Use this for initialization
    void Start ()
    {
		if(GetComponent<FJudgeAnimator>() != null)
        {
            judge_animator = GetComponent<FJudgeAnimator>();
        }

        if(transform.parent != null)
        {
            animation_father = transform.parent;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(staring)
        {
            LookAtPlayer();
        }
        
	}
  

    private void LookAtPlayer()
    {
        // The parent is rotated, so this object turns with it.
        animation_father.LookAt(Singleton.Instance.PlayerManager.transform.position);
    }

    public void PlayTalkAnim()
    {
        judge_animator.PlayTalkingAnimation();
    }

    public void StopTalkAnim()
    {
        judge_animator.StopTalkingAnimation();
    }

}
