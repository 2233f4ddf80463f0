/*
 * Starts and stops the AudioSource on the same object that holds the judge's voice. The source is
 * fetched in Start, so these calls only work after Start has run.
 */
using UnityEngine;

public class FJudgeSounds : MonoBehaviour
{
    private AudioSource judge_talking;
    private GameObject go_sound;
    // Use this for initialization
    void Start ()
    {
        if (GetComponent<AudioSource>() != null)
        {
            judge_talking = GetComponent<AudioSource>();
        }
	}

    public void PlayTalking()
    {
        judge_talking.Play();
    }

    public void StopTalking()
    {
        judge_talking.Stop();
    }

    

}
