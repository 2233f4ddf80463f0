/*
 * Base for objects the player can interact with. Each one registers itself with the game manager
 * at Start and offers overridable hooks that only log by default, while Reset restores
 * can_interact from initial_interact.
 */
#region ###################### NAMESPACES ####################
using UnityEngine;
#endregion

public class FInteractiveObject : MonoBehaviour, FIInteractive {
	public bool can_interact = true;
	public bool initial_interact = true;
	
	// Use this for initialization
	public virtual void Start() {
		Singleton.Instance.GameManager.AddInteractive(this);
	}
	
	// Update is called once per frame
	void Update() {
	
	}
	
	public virtual void OnInteract(){
		Debug.Log("OnInteract");
	}
	
	public virtual void OnEnterRange(){
		Debug.Log("OnEnterRange");
	}
	
	public virtual void OnExitRange(){
		Debug.Log("OnExitRange");
	}
	
	public virtual void ShowUI(){
		Debug.Log("ShowUI");
	}
	
	public virtual void OnOver(){
	
	}

	public virtual void Reset()
	{
		Debug.Log("On object " + transform.name + "can interact " + initial_interact);
		can_interact = initial_interact;
	}
}
