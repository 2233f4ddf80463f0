/*
 * Fades a logo in and out once the initial door reports its first opening. The OnOpenFirstDoor
 * event calls StartFade, and Update then walks DELAY, FADE_IN, FIXED and FADE_OUT before returning
 * to HIDDEN, resetting elapsed_time at each change. Opacity is written to every material of the
 * renderer through the _Opacity shader property.
 */
using UnityEngine;

public class FLogo : MonoBehaviour {

	public enum LogoState { HIDDEN, DELAY, FADE_IN, FIXED, FADE_OUT };
	public LogoState logo_state;

	float elapsed_time;
	public FInteractiveDoor puerta_inicial;
	
	float delay = 1.3f;
	float fade_time = 3;
	float fixed_time = 2;
	float alpha = 0;
	float perc;

	int num_materials;

	// Use this for initialization
	void Start () {
		logo_state = LogoState.HIDDEN;
		alpha = 0;

		// Starts all materials fully transparent so the logo stays hidden until the fade.
		num_materials = gameObject.GetComponent<Renderer>().materials.Length;
		for(int i = 0; i < num_materials; i++)
		{
			gameObject.GetComponent<Renderer>().materials[i].SetFloat("_Opacity",0); 
		}

		puerta_inicial.OnOpenFirstDoor += StartFade;
	}
	
	// Update is called once per frame
	void Update () {
	
		switch(logo_state)
		{
		case LogoState.HIDDEN:
			break;

		case LogoState.DELAY:
			
			elapsed_time += Time.deltaTime;

			if(elapsed_time >= delay)
			{
				elapsed_time = 0;
				logo_state = LogoState.FADE_IN;
			}
			break;

		case LogoState.FADE_IN:
			elapsed_time += Time.deltaTime;
			perc = elapsed_time / fade_time;

			// Smootherstep easing, 6t^5 - 15t^4 + 10t^3: t = 0.5 stays 0.5 while both ends ease in
			// and out, and Lerp clamps values past 1 on the last frame.
			perc = perc * perc * perc * (perc * (6*perc - 15) + 10);
			alpha = Mathf.Lerp(0,1,perc);

			num_materials = gameObject.GetComponent<Renderer>().materials.Length;
			for(int i = 0; i < num_materials; i++)
			{
				gameObject.GetComponent<Renderer>().materials[i].SetFloat("_Opacity", alpha); 
			}
			

			
			if(elapsed_time >= fade_time)
			{
				elapsed_time = 0;
				logo_state = LogoState.FIXED;
			}

			break;

		case LogoState.FIXED:

			elapsed_time += Time.deltaTime;

			if(elapsed_time >= fade_time)
			{
				elapsed_time = 0;
				logo_state = LogoState.FADE_OUT;
			}

			break;

		case LogoState.FADE_OUT:
			elapsed_time += Time.deltaTime;
			perc = elapsed_time / fade_time;

			perc = perc * perc * perc * (perc * (6*perc - 15) + 10);
			// The same easing, run from 1 down to 0.
			alpha = Mathf.Lerp(1,0,perc);

			num_materials = gameObject.GetComponent<Renderer>().materials.Length;
			
			for(int i = 0; i < num_materials; i++)
			{
				gameObject.GetComponent<Renderer>().materials[i].SetFloat("_Opacity", alpha); 
			}

			
			if(elapsed_time >= fade_time)
			{
				elapsed_time = 0;
				logo_state = LogoState.HIDDEN;
			}
			break;
		}
	}

	public void StartFade()
	{
		logo_state = LogoState.DELAY;
	}
}
