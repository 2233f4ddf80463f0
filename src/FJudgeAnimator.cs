using UnityEngine;

/// <summary>
/// Switches the animator's Talking bool on and off.
/// </summary>
public class FJudgeAnimator : MonoBehaviour
{
    private Animator animator;
	// Use this for initialization
	void Start ()
    {
        if (GetComponent<Animator>() != null)
        {
            animator = GetComponent<Animator>();
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void PlayTalkingAnimation()
    {
        // Throws if the object has no Animator, since the field stays null in that case.
        animator.SetBool("Talking", true);
    }

    public void StopTalkingAnimation()
    {
        animator.SetBool("Talking", false);
    }
}
