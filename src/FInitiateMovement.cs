/*
 * Moves an object toward a stored target at a set speed on each physics step and calls a stored
 * callback once it arrives. SetDir and SetDir3D set the target and callback. FixedUpdate moves the
 * object while have_target is set and, for non-player figures, turns it toward
 * FInitiateBehaviour's TargetPos. Start drops the object onto the ground below it.
 */
using UnityEngine;

public class FInitiateMovement : MonoBehaviour
{
    [SerializeField]
    private float speed = 4.0f;
    [SerializeField]
    private float rotation_speed = 10.0f;
    /// <summary>
    /// Arrival distance, measured on the XZ plane only.
    /// </summary>
    [SerializeField]
    private float min_dist_threshold = 0.5f;
    [SerializeField]
    private float height_offset = 0.02f;

    private GameObject floor;
    private float ground_height;
    public LayerMask mask_ground;

    private Vector3 ground_pos;
    private Ray ray_ground;
    private RaycastHit hit_ground;

    private Vector3 target_pos;
    private Vector3 dir;

    private Rigidbody my_rigidbody;

    private float distance_to_line;
    private bool have_target;

    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    // UnityAction, void type which accepts no arguments
    public delegate void UnityAction();
    public UnityAction callbackFct;

    void Awake()
    {
        // Rebuilt from the "Default" layer bit, which replaces any mask set in the Inspector.
        mask_ground = 1 << LayerMask.NameToLayer("Default");
    }

	void Start ()
    {
        LaunchFloorRay();
        my_rigidbody = GetComponent<Rigidbody>();
	}
	
	void FixedUpdate ()
    {
        if(have_target)
        {
            Movement();
        }

        // This needs an FInitiateBehaviour on the same object.
        if (!GetComponent<FInitiateBehaviour>().ImPlayer)
        {
            RotateMe(GetComponent<FInitiateBehaviour>().TargetPos);
        }
    }

    private void Movement()
    {    
        // Arrival ignores height, so a SetDir3D target counts as reached once it is within 0.5
        // units horizontally.
        if(GetDistanceToPoint(target_pos) < min_dist_threshold)
        {
            // The flag is cleared before the callback, so a new SetDir made inside the callback
            // keeps its target.
            have_target = false;
            if (callbackFct != null)
            {
                callbackFct();
            }
        }
        else
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step; with 0.02 s and speed 4, the
            // object moves 0.08 units per step.
            transform.position = Vector3.MoveTowards(transform.position, target_pos, speed * Time.deltaTime);
        }
    }

    private void RotateMe(Vector3 _v)
    {
        Quaternion rotation = Quaternion.LookRotation(_v - transform.position, Vector3.up);

        Vector3 euler = rotation.eulerAngles;
        // Pitch and roll are zeroed so the figure stays upright and only turns around Y.
        euler.x = 0;
        euler.z = 0;
        rotation = Quaternion.Euler(euler);

        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * rotation_speed);
        
    }

    public float GetDistanceToPoint(Vector3 _v)
    {
        Vector3 my_pos = transform.position;
        Vector3 target = _v; 

        my_pos.y = 0;
        target.y = 0;

        return Vector3.Distance(my_pos, target);
    }

    public void SetDir(Vector3 _v)
    {
        target_pos = _v;  
        // The target's y is pinned to the current height so the move stays level.
        target_pos.y = transform.position.y;
        dir = GetDir(_v);
        have_target = true;
    }

    public void SetDir(Vector3 _v, UnityAction _callback)
    {
        if(_callback != null)
        {
            // A null callback keeps the one stored earlier, which fires again on the next arrival.
            callbackFct = _callback;
        }
        target_pos = _v;      
        target_pos.y = transform.position.y;
        dir = GetDir(_v);
        have_target = true;
    }

    public void SetDir3D(Vector3 _v, UnityAction _callback)
    {
        if (_callback != null)
        {
            callbackFct = _callback;
        }

        target_pos = _v;

        dir = GetDir(_v);
        have_target = true;
    }

    private Vector3 GetDir(Vector3 _v)
    {
        Vector3 dir = _v - transform.position;
        dir.y = 0;
        return dir;
    }

    private void LaunchFloorRay()
    {
        ray_ground = new Ray(transform.position, Vector3.down);
        if (Physics.Raycast(ray_ground, out hit_ground, 10.0f, mask_ground))
        {
            floor = hit_ground.transform.gameObject;
            // Puts the collider's centre half its height above the hit point, plus height_offset,
            // so its bottom sits just over the floor. If the ray hits nothing within 10 units,
            // ground_height stays 0.
            ground_height = hit_ground.point.y + height_offset + transform.GetComponent<Collider>().bounds.size.y/2;
        }
        transform.position = new Vector3(transform.position.x, ground_height, transform.position.z);
    }
}
