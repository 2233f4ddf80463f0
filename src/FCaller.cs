/*
 * When F1 is pressed, fades alpha_tweens to 1, waits half a second after it finishes, fades it
 * back to 0, and logs at the end of each fade.
 */
using UnityEngine;

public class FCaller : MonoBehaviour
{
    public FAlphaTweens alpha_tweens;
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.F1))
		{
            alpha_tweens.AlphaToTarget(1, 4, 0);
            alpha_tweens.SetCallbackOnFinished(DebugFinal); 
		}
	}

    private void DebugFinal()
    {
        Debug.Log("final");
        // Invoke looks the method up by name, so the string must match FadeOut exactly.
        Invoke("FadeOut", 0.5f);
    }

    private void FadeOut()
    {
        alpha_tweens.AlphaToTarget(0, 4, 0);
        alpha_tweens.SetCallbackOnFinished(DevugFinalLogoFadeOut);
    }

    private void DevugFinalLogoFadeOut()
    {
        Debug.Log("final fade out");
    }
}
