using UnityEngine;


// Jsut a player manager for the inputs of the player and his states
public class FPlayerManager : MonoBehaviour 
{	

	void Awake ()
	{
		Singleton.Instance.PlayerManager = this;

	}
	// Use this for initialization
	void Start () 
	{
		Singleton.Instance.InputManager.EnqueReceiver(gameObject);
	}
	// Update is called once per frame
	void Update () 
	{
	
	}

    public void OnInputInteractDown()
    {
        // Requires FPlayerInteraction on the same object.
        GetComponent<FPlayerInteraction>().CheckInteractRay();
    }

    /// <summary>
    /// Reached by InputManager messages while the player is focused; QuestionManager also reads the
    /// same buttons itself.
    /// </summary>
    public void OnInputTopAnswerDown()
    {
        Debug.Log("Input top<player");
        Singleton.Instance.QuestionManager.OnInputTopAnswerDown();
    }

    public void OnInputLeftAnswerDown()
    {
        Debug.Log("Input left<player");
        Singleton.Instance.QuestionManager.OnInputLeftAnswerDown();
    }

    public void OnInputRightAnswerDown()
    {
        Debug.Log("Input right<player");
        Singleton.Instance.QuestionManager.OnInputRightAnswerDown();
    }
}
