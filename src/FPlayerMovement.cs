/*
 * Drives first-person movement through a state machine. FixedUpdate clears the rigidbody velocity
 * every step, so in NORMAL the body moves only by MovePosition and turns by mouse input, in INLINE
 * it only turns, and in BLOCKED it stays still. ChangeState sets the state and the head animation
 * speeds, adding or destroying the line-follow components. LaunchFloorRay and the optional
 * StepCheck set the height from downward raycasts.
 */
#region ###################### NAMESPACES ####################
using UnityEngine;
#endregion


public class FPlayerMovement : MonoBehaviour {
	#region ######################## VARIABLES ######################
	public enum State { NORMAL = 0, BLOCKED = 1, INLINE = 2 }
	
	public GameObject	bob;
	public float			speed			= 2.0f;
	private float			temp            = 0;
	public bool			idle;
	
	private Vector3 		moveDirection	= Vector3.zero;
	private float 			rot_y			= 0;
	
	private float ground_height = 0.0f;
	private GameObject floor;
	public LayerMask mask_ground;

	private float sensitivity = 80.0f;
	private float rotation_x;

	public State actual_state;

	public delegate void UnityAction();

	private Rigidbody rigidbody;

	public bool CheckForStairs
	{
		get { return check_for_stairs; }
		set { check_for_stairs = value; }
	}

	private bool have_inline_target = false;
	public UnityAction callbackFct;
	Ray height_ray;
	RaycastHit ray_hit;
	[SerializeField] LayerMask stairs_layer;
	[SerializeField] float height_offset = 0.01f;
	public bool check_for_stairs = false;

	#endregion
	
	
	#region ######################## CALLBACKS ######################
	//-------------------
	void Awake()
	{
		Singleton.Instance.Movement = this;
	}
	//-------------------
	void Start()
	{
		// Starts BLOCKED, so the player cannot move until something calls
		// ChangeState(State.NORMAL).
		ChangeState(State.BLOCKED);
		
		bob.GetComponent<Animation>().CrossFade("HeadIdle");
		
		rigidbody = GetComponent<Rigidbody>();

		// Snaps the player onto the floor before the first physics step.
		LaunchFloorRay();
	}
	//-------------------
	void FixedUpdate()
	{
		rigidbody.velocity = Vector3.zero;
		
		switch(actual_state)
		{
		case State.NORMAL:
		// Yaw grows by mouse X times sensitivity times the frame time; with sensitivity 80 and a
		// 0.02 s step, an axis value of 1 turns 1.6 degrees.
		rotation_x = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * (sensitivity * Time.smoothDeltaTime);
		
		moveDirection = new Vector3(Input.GetAxis("Horizontal"), temp, Input.GetAxis("Vertical"));
			
			transform.eulerAngles = new Vector3(0,rotation_x,0);
			// Turns the local input into world space after the new yaw is applied, so forward
			// follows the way the player now faces.
			moveDirection = transform.TransformDirection(moveDirection);
			
			if(CheckForStairs)
			{
				// Runs before MovePosition, so the move target starts from the stair-corrected
				// height.
				StepCheck();
			}
			
			rigidbody.MovePosition(transform.position + (moveDirection * speed * Time.deltaTime));
			
			if(Mathf.Abs(Input.GetAxis("Vertical")) > 0.1 || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.1)
			{
				bob.GetComponent<Animation>().CrossFade("HeadBob");
			}
			else
			{
				bob.GetComponent<Animation>().CrossFade("HeadIdle");
			}
		break;

		case State.INLINE:
			rotation_x = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * (sensitivity * Time.smoothDeltaTime);
			
			transform.eulerAngles = new Vector3(0,rotation_x,0);
			break;
		}
	}

	#endregion


	#region ---------- CHECKING FOR FLOOR ----------

	public void LaunchFloorRay()
	{

		Ray ray = new Ray(transform.position,Vector3.down);
		RaycastHit hit;

		if(Physics.Raycast(ray, out hit, 20.0f, mask_ground))
		{
			floor = hit.transform.gameObject;
			// Puts the centre half a collider height above the hit point, so a hit at y 1 with a
			// 2-unit collider gives 2 and the player is placed at 2.01. With no hit, ground_height
			// keeps its previous value, which is 0 at first.
			ground_height = hit.point.y + transform.GetComponent<Collider>().bounds.size.y / 2;
		}

		transform.position = new Vector3(transform.position.x, ground_height + height_offset, transform.position.z);


	}
	#endregion
	
	// -------------- WALKING
	
	void Walk()
	{
		speed = 2.0f;
	}

	// -------------- CHANGE STATES
	public void ChangeState(State _new_state)
	{
		actual_state = _new_state;

		switch(_new_state)
		{
		case State.BLOCKED:
			
			// A speed of 0 holds HeadBob still while the player cannot walk.
			bob.GetComponent<Animation>()["HeadBob"].speed = 0.0f;
			bob.GetComponent<Animation>()["HeadIdle"].speed = 1.0f;

			break;
		case State.NORMAL:
			// BLOCKED and INLINE freeze HeadBob, so walking again lets it play.
			bob.GetComponent<Animation>()["HeadBob"].speed = 1.0f;

			if(GetComponent<FInitiateMovement>() != null)
				Destroy(GetComponent<FInitiateMovement>());

			if(GetComponent<FInitiateBehaviour>() != null)
				Destroy(GetComponent<FInitiateBehaviour>());
	
			break;

		case State.INLINE:
			bob.GetComponent<Animation>()["HeadBob"].speed = 0.0f;
			bob.GetComponent<Animation>()["HeadIdle"].speed = 1.0f;

			// The NORMAL branch removes these components again.
			gameObject.AddComponent<FInitiateMovement>();
			gameObject.AddComponent<FInitiateBehaviour>();

			Singleton.Instance.LineLogic.AddPlayerToLine(this.gameObject);

			break;
		}
	}

	public void ChangeRotation(float _y)
	{
		rotation_x = _y;
		transform.eulerAngles = new Vector3(0,rotation_x,0);
	}

	#region ----------- SENSITIVITY -----------

	public float Sensitivity
	{
		get{ return sensitivity; }
		// The value is taken as a 0..1 fraction: 0.5 gives 100, and results below 10 or above 200
		// are held to that range.
		set { sensitivity = 200 * ((200.0f * value) / 200.0f); sensitivity = Mathf.Clamp(sensitivity, 10, 200); }
	}
	
	public float GetNormalizedSensitivity()
	{
		// Inverse of the setter: 100 returns 0.5.
		return sensitivity / 200;
	}

	#endregion

	#region ----------- STAIRS CHECK -----------
	void StepCheck()
	{
		// Probes one unit ahead of the player, straight down, on stairs_layer only.
		height_ray = new Ray(transform.position + transform.forward, -transform.up);
		ray_hit = new RaycastHit();

		if(Physics.Raycast(height_ray, out ray_hit, 10.0f,stairs_layer))
		{
			ground_height = ray_hit.point.y;

			transform.position = new Vector3(transform.position.x, ground_height + height_offset + transform.GetComponent<Collider>().bounds.size.y / 2, transform.position.z);
		}
	}
	#endregion
}
