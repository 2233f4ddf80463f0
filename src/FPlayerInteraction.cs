/*
 * Routes player interaction to FIInteractive components. Each frame Update casts a ray from the
 * player along the camera's forward direction and calls OnOver on what it hits. CheckInteractRay
 * repeats the cast for OnInteract, and the trigger callbacks send OnEnterRange and OnExitRange.
 * The hit object's own component is used first, and its children are searched only when it has
 * none.
 */
#region ###################### NAMESPACES ####################
using UnityEngine;
#endregion


public class FPlayerInteraction : MonoBehaviour {
	
	RaycastHit ray_hit;
	Ray ray_casting;
	public LayerMask mask_ray;

	Camera cam;


	// Use this for initialization
	void Start () {
		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {

		ray_casting.origin = transform.position;
		ray_casting.direction = cam.transform.forward;

		// Reaches 100 units, hits only mask_ray layers, and counts trigger colliders as hits.
		if(Physics.Raycast(ray_casting, out ray_hit,100.0f,mask_ray,QueryTriggerInteraction.Collide))
		{
			if(ray_hit.transform.GetComponent<FIInteractive>() != null)
				ray_hit.transform.GetComponent<FIInteractive>().OnOver();
			else if(ray_hit.transform.GetComponentInChildren<FIInteractive>() != null)
				ray_hit.transform.GetComponentInChildren<FIInteractive>().OnOver();
		}
	
	}

	public void CheckInteractRay()
	{
		// Reuses ray_casting as last set by Update, so it follows the camera direction from that
		// call.
		if(Physics.Raycast(ray_casting, out ray_hit,100.0f,mask_ray,QueryTriggerInteraction.Collide))
		{
			if(ray_hit.transform.GetComponent<FIInteractive>() != null)
				ray_hit.transform.GetComponent<FIInteractive>().OnInteract();
			else if(ray_hit.transform.GetComponentInChildren<FIInteractive>() != null)
				ray_hit.transform.GetComponentInChildren<FIInteractive>().OnInteract();
		}
	}

	public void OnTriggerEnter(Collider _col)
	{
		if(_col.transform.GetComponent<FIInteractive>() != null)
			_col.transform.GetComponent<FIInteractive>().OnEnterRange();
		else if(_col.transform.GetComponentInChildren<FIInteractive>() != null)
			_col.transform.GetComponentInChildren<FIInteractive>().OnEnterRange();
	}

	public void OnTriggerExit(Collider _col)
	{
		if(_col.transform.GetComponent<FIInteractive>() != null)
			_col.transform.GetComponent<FIInteractive>().OnExitRange();
		else if(_col.transform.GetComponentInChildren<FIInteractive>() != null)
			_col.transform.GetComponentInChildren<FIInteractive>().OnExitRange();
	}
}
