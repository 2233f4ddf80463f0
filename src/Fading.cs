/*
 * Draws a full-screen texture through IMGUI at a fading alpha. fade_in multiplies by fadeDir,
 * which is -1, so it also lowers alpha and never turns itself off. fade_out turns off at 0. At
 * fadeSpeed 0.8, alpha goes from 1 to 0 in 1.25 seconds.
 */
using UnityEngine;

public class Fading : MonoBehaviour {

    public Texture2D fadeOutTexture;
    public float fadeSpeed = 0.8f;
    /// <summary>
    /// A lower GUI.depth draws on top of other OnGUI output.
    /// </summary>
    private int drawDepth = -1000;
    public float alpha = 1.0f;
    private int fadeDir = -1; //-1 = In ; 1 = Out
    public bool fade_in;
    public bool fade_out;

    void OnGUI()
    {
        if (fade_in)
        {
            alpha += fadeDir * fadeSpeed * Time.deltaTime;

            alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fadeOutTexture);
        }

        if (fade_out)
        {
            alpha -= fadeSpeed * Time.deltaTime;

            alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fadeOutTexture);

            if (alpha <= 0f)
            {
                fade_out = false;
            }
        }
    }

}
