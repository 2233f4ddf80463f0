/*
 * Turns mouse motion into camera rotation according to the selected axes and state. Awake
 * registers this object in the Singleton. Only NORMAL rotates: MouseXAndY reads its sensitivity
 * from the grandparent's FPlayerMovement each frame, flips it when inverted, and sets only pitch,
 * clamped to ±60. MouseX yaws directly, and MouseY pitches while keeping the current yaw.
 * ChangeState releases the cursor for EXPLORE_OBJECT and BLOCKED.
 */
using UnityEngine;

/// <summary>
/// Class to manage mouse rotation over axis.
/// </summary>
public class FMouseLook : MonoBehaviour {
	
	public enum State
	{
		NORMAL,
		EXPLORE_OBJECT,
		BLOCKED,
		ZONE
	}
	
	
	public enum Rotation_Axes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	public Rotation_Axes axes = Rotation_Axes.MouseXAndY;
	
	public float sensitivity_X;
	public float sensitivity_Y = 80f;

	public State actual_state;
	
	private bool axis_inverted;
	public float minimum_X = -360f;
	public float maximum_X = 360f;
	public float minimum_Y = -60f;
	public float maximum_Y = 60f;
	
	/// <summary>
	/// Accumulated pitch in degrees; it is applied negated to the x angle, so a positive value
	/// looks up.
	/// </summary>
	public float rotation_Y = 0f;
	private float rotation_X = 0f;

	public bool AxisInverted
	{
		get {return axis_inverted;}
		set {axis_inverted = value;}
	}
	
	void Awake ()
	{
		Singleton.Instance.PlayerLook = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
		
		ChangeState (State.NORMAL);
	}

	// Update is called once per frame
	void Update () 
	{
		switch (actual_state)
		{
		case State.NORMAL:
			if (axes==Rotation_Axes.MouseXAndY)
			{
				// Overwrites the inspector value of sensitivity_Y every frame, so the MouseY
				// branch later uses the last value stored here.
				sensitivity_Y = GetSensibility();
				if (axis_inverted)
				{
					sensitivity_Y = sensitivity_Y * -1f;
				}
				// Example: Mouse Y 0.5, sensitivity 80 and smoothDeltaTime 0.02 add 0.8 degrees
				// before clamping.
				rotation_Y += Input.GetAxis("Mouse Y") * sensitivity_Y * Time.smoothDeltaTime;
				rotation_Y = Mathf.Clamp(rotation_Y, minimum_Y,maximum_Y);
				
				// Writing x only also zeroes the local yaw and roll, so in this mode horizontal
				// turning must come from a parent.
				transform.localEulerAngles = new Vector3(-rotation_Y, 0, 0);
			}
			else if (axes==Rotation_Axes.MouseX)
			{
				transform.Rotate(0, Input.GetAxis ("Mouse X")*sensitivity_X,0);
			}
			else
			{
				rotation_Y += Input.GetAxis ("Mouse Y") * sensitivity_Y * Time.deltaTime;
				rotation_Y = Mathf.Clamp(rotation_Y, minimum_Y,maximum_Y);
				transform.localEulerAngles = new Vector3(-rotation_Y,transform.localEulerAngles.y,0);
			}
			break;
		case State.BLOCKED:
			break;
		case State.EXPLORE_OBJECT:
			
			break;
		case State.ZONE:
			break;
		}
	}
	
	//Get sensibility from parents
	public float GetSensibility()
	{
		// Requires the transform to have a parent and a grandparent that carries FPlayerMovement.
		return this.gameObject.transform.parent.transform.parent.GetComponent<FPlayerMovement>().Sensitivity;
	}
	
	public void GetOtherCamRotation(float _x)
	{
		// Stores the negation so that the applied x angle equals _x.
		rotation_Y = -_x;
		transform.localEulerAngles = new Vector3(-rotation_Y,0,0);
	}
	
	public void ChangeRotationYAxis(float _y)
	{
		rotation_Y = _y;
		transform.localEulerAngles = new Vector3(-rotation_Y,0,0);
	}
	
	public void ChangeState(State _new_state)
	{
		switch(_new_state)
		{
		case  State.EXPLORE_OBJECT:				
			// Neither case locks the cursor again, including NORMAL.
			Screen.lockCursor =false;
			break;
		case State.BLOCKED:
			Screen.lockCursor= false;
			break;
		case State.NORMAL:
			
			break;
		}
		
		actual_state = _new_state;
	}
}
