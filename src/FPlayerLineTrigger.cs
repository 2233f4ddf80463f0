/*
 * When an object tagged Player enters this trigger, it stops line spawning and moves that player
 * from NORMAL to INLINE, leaving any other movement state unchanged.
 */
using UnityEngine;

public class FPlayerLineTrigger : MonoBehaviour
{
	private FLineLogic line;

	void Start ()
	{
		line = Singleton.Instance.LineLogic;
	}

	void Update ()
	{
	}

	void OnTriggerEnter(Collider _o)
	{
		if (_o.tag == "Player")
		{
			Singleton.Instance.LineLogic.StopSpawn = true;
			if (_o.GetComponent<FPlayerMovement>().actual_state == FPlayerMovement.State.NORMAL)
			{
				_o.GetComponent<FPlayerMovement> ().ChangeState (FPlayerMovement.State.INLINE);
			}
		}
	}
}
