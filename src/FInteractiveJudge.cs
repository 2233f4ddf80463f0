/*
 * A judge that starts a question through QuestionManager and switches the game to QUESTION when
 * the player enters range or interacts. UnlockDoor lets a linked door be used.
 */
using UnityEngine;

public class FInteractiveJudge : FInteractiveObject
{
    public FInteractiveDoor door_unlock;

    public override void Start()
    {
        base.Start();
        

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UnlockDoor()
    {
        Debug.Log("Unlock door");
        if(door_unlock!=null)
        {
            Debug.Log("Unlock door");
            door_unlock.can_interact = true;
        }
    }

    public override void OnInteract()
    {

        if (!can_interact) { return; }

        Singleton.Instance.QuestionManager.StartQuestion(this);
        Singleton.Instance.GameManager.ChangeToState(GAME_STATES.QUESTION);
        // Only an interaction turns interaction off. Entering range leaves it on, so each entry
        // starts the question again.
        can_interact = false;
    }

    public override void OnEnterRange()
    {
        if (!can_interact) { return; }
        
        Singleton.Instance.QuestionManager.StartQuestion(this);
        Singleton.Instance.GameManager.ChangeToState(GAME_STATES.QUESTION);

        base.OnEnterRange();
    }


    public override void OnExitRange()
    {
        if (!can_interact) { return; }

        // Questions are hidden on exit only while interaction is still enabled.
        Singleton.Instance.QuestionManager.HideQuestions();
        base.OnExitRange();
    }
}
