/*
 * Contract for interactive objects: interaction, range entry and exit, hover, and UI display.
 */
using UnityEngine;

public interface FIInteractive { 

	void OnInteract ();
	void OnEnterRange ();
	void OnExitRange ();
    void ShowUI();
    void OnOver();
}
