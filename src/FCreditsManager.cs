/*
 * Scrolls a credits panel after a fade, then hands control back to the game manager. StartFadeIn
 * resets the panel to its start position and starts the credits tween. The tween's finish callback
 * waits one second and switches to MOVING_DOWN. Update then moves the panel each frame until
 * moving_time passes, sets FIXED and calls GameManager.ResetAfterCredits.
 */
using UnityEngine;

public class FCreditsManager : MonoBehaviour {

	public FAlphaTweens alpha_tweens_credits;
	public RectTransform rect_transform;

	Vector2 init_pos;

	public enum CreditsState { HIDDEN, MOVING_DOWN, FIXED, FADE_OUT };
	public CreditsState credits_state;
	float elapsed_time = 0;
	float moving_time = 30;
	float fixed_time = 4;

	float y;

	float perc;

	void Awake()
	{
		Singleton.Instance.CreditsManager = this;
	}

	// Use this for initialization
	void Start () {
		init_pos = rect_transform.anchoredPosition;
		credits_state = CreditsState.HIDDEN;
	}
	
	// Update is called once per frame
	void Update () {
	
		switch(credits_state)
		{
		case CreditsState.HIDDEN:
			break;

		case CreditsState.MOVING_DOWN:
			MovingDown();

			break;

		case CreditsState.FIXED:
			break;

		case CreditsState.FADE_OUT:
			break;
		}
	}


	void LogoShowing()
	{
		Invoke("Moving", 1.0f);
	}

	void Moving()
	{
		credits_state = CreditsState.MOVING_DOWN;
	}

	public void StartFadeIn()
	{
		// A later roll scrolls again from the start.
		elapsed_time = 0;
		rect_transform.anchoredPosition = init_pos;
		alpha_tweens_credits.AlphaToTarget(1,3,0);
		alpha_tweens_credits.SetCallbackOnFinished(LogoShowing);
	}

	void MovingDown()
	{
		elapsed_time += Time.deltaTime;
		perc = elapsed_time / moving_time;

		// Lerp clamps perc to 0..1, so the offset stops at 5390; at 15 of 30 seconds it is 2695.
		y = Mathf.Lerp(0,5390,perc);

		Vector2 pos = init_pos + new Vector2(0,y);

		rect_transform.anchoredPosition = pos;

		Debug.Log(y);

		if(elapsed_time >= moving_time)
		{
			credits_state = CreditsState.FIXED;

			Singleton.Instance.GameManager.ResetAfterCredits();

		}
	}
}
