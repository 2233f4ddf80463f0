/*
 * A door that opens when the player enters range in front of it and closes when the player leaves
 * range behind it. It triggers "Open" or "Close" on every child Animator and shows or hides the
 * listed objects. Opening also plays door_sound and raises OnOpenFirstDoor, which FLineLogic uses
 * to start the queue. closed and can_interact both gate these actions.
 */
using System.Collections.Generic;
using UnityEngine;

public class FInteractiveDoor : FInteractiveObject
{
    public delegate void BasicDelegate();
	
    public bool closed = true;

    public Transform player_transform;

    public List<GameObject> list_objects_to_show = new List<GameObject>();
    public List<GameObject> list_objects_to_hide = new List<GameObject>();

    public AudioClip door_sound;

    public event BasicDelegate OnOpenFirstDoor;

	// Use this for initialization
	public override void Start ()
	{
	    player_transform = Singleton.Instance.PlayerManager.transform;

	    base.Start();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    public override void OnEnterRange()
    {
        if (closed == false) { return; }

        if (!can_interact) { return; }
        
        // A positive dot product means the player is on the side the door's forward axis points
        // to.
        if (Vector3.Dot(transform.forward, player_transform.position - transform.position) > 0)
        {
            Debug.Log("Player is in front so I open the door");
            Animator[] animators = GetComponentsInChildren<Animator>();

            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetTrigger("Open");

            }

            for (int i = 0; i < list_objects_to_show.Count; i++)
            {
                list_objects_to_show[i].SetActive(true);
            }

            Singleton.Instance.AudioManager.PlaySound(door_sound, transform.position);

            closed = false;

            // This is raised on every opening, not only the first.
            if (OnOpenFirstDoor != null)
            {
                OnOpenFirstDoor();
            }
        }

        base.OnEnterRange();
    }

    public override void OnExitRange()
    {
        if (closed == true) { return; }
        if (!can_interact) { return; }
        // The base handler runs before the side check here, while in OnEnterRange it runs after
        // the door has opened.
        base.OnExitRange();

        // A negative dot product means the player left range on the back side. Leaving from the
        // front keeps the door open.
        if (Vector3.Dot(transform.forward, player_transform.position - transform.position) < 0)
        {
            Debug.Log("Player is behind so I close the door");
            Animator[] animators = GetComponentsInChildren<Animator>();

            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].SetTrigger("Close");

            }
            for (int i = 0; i < list_objects_to_hide.Count; i++)
            {
                list_objects_to_hide[i].SetActive(false);
            }

            closed = true;


        }

    }

    public override void Reset()
    {
        Animator[] animators = GetComponentsInChildren<Animator>();

        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].SetTrigger("Reset");
        }

        // Marked closed so the next entry from the front opens the door again.
        closed = true;

        base.Reset();
    }
}
