/*
 * Plays the opening splash. The splash tween's finish waits 0.1 seconds and starts a second splash
 * tween, and that tween's finish starts the intro cinematic and the background tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class FSplash : MonoBehaviour {

	public FAlphaTweens alpha_tweens_splash;
	public FAlphaTweens alpha_tweens_bakcground;

	public FIntroCinematic intro_cinematic;

	// Use this for initialization
	void Start () {
		alpha_tweens_splash.AlphaToTarget(1,4,2);
		alpha_tweens_splash.SetCallbackOnFinished(LogoShowing);
	}

	void LogoShowing(){
		Invoke("FadeOut", 0.1f);
	}

	void FadeOut(){
		alpha_tweens_splash.AlphaToTarget(0,3,0);
		alpha_tweens_splash.SetCallbackOnFinished(FadeOutWholeCanvas);
	}

	void FadeOutWholeCanvas()
	{
		intro_cinematic.StartMoving();
		alpha_tweens_bakcground.AlphaToTarget(0,3,0);

		Debug.Log("PUTA OSTIA");
	}
}
