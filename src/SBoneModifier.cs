using UnityEngine;

/// <summary>
/// Turns a bone toward target_bone after animation has run, only while it has to rotate and the
/// look direction stays within constraint_angle of the rest pose.
/// </summary>
public class SBoneModifier : MonoBehaviour{

	public Vector3 initial_pos;
	public Quaternion initial_rot;

	public Transform target_bone;
	bool has_to_rotate = true;
	
	public float constraint_angle = 90.0f;
	public float speed_rotation = 1.0f;

	public Vector3 pos_to_look;

	public float angle_between_origin = 0.0f;
	public float debug_angle = 0;

	void Awake(){
		initial_pos = transform.position;
		initial_rot = transform.localRotation;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	Quaternion previous_rotation;

	//late update esta pensado para calcular cosillas despues de las animaciones
	void LateUpdate()
	{
		// The look rotation is applied only to measure its angle against the rest pose, then
		// undone before the real blend.
		previous_rotation = transform.rotation;
		
		transform.rotation = Quaternion.LookRotation(target_bone.transform.position - transform.position);
		
		debug_angle = Quaternion.Angle(initial_rot, transform.localRotation);
		
		transform.rotation = previous_rotation;
		
		if(has_to_rotate && debug_angle < constraint_angle)
		{
			// Cuaternion Slerp y Lerp para mezclarlos
			transform.rotation = Quaternion.Lerp( transform.rotation, Quaternion.LookRotation(target_bone.transform.position - transform.position),speed_rotation * Time.deltaTime);
		}
		
	}

	public void SetTarget(Transform _target){
		target_bone = _target;
	}

	public void RotateTo(Transform _target)
	{
		transform.LookAt(_target);
		target_bone = _target;
	}

	public void RotateTo(Vector3 _target)
	{
		pos_to_look = _target;
		has_to_rotate = true;
	}

	public void StopRotating(){
		has_to_rotate = false;
	}

	public void FollowTarget(Transform _target, float _speed)
	{
		target_bone = _target;
		speed_rotation = _speed;
		has_to_rotate = true;
	}

	public void ResetPosition()
	{
		transform.position = initial_pos;

	}

	public void ResetRotation()
	{
		transform.localRotation = initial_rot;

	}

	public void ResetAll()
	{
		ResetPosition();
		ResetRotation();
	}



}
