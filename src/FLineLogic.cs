/*
 * Runs the queue. It keeps the line positions behind this object, the objects currently in line
 * (LineList), the side spawn points and the stair waypoints. Setup waits for puerta_final's
 * OnOpenFirstDoor, then creates the positions and fills them with initiates. Once initialized, it
 * removes the head of the line at each movement interval and raises MoveLineEvent so every
 * FInitiateBehaviour walks to its new target. At each spawn interval it adds a new initiate from a
 * side point if there is room. The player joins through AddPlayerToLine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FLineLogic : MonoBehaviour
{
    public UnityEvent MoveLineEvent;

    [SerializeField]
    private int line_size = 4;
    [SerializeField]
    private int number_of_positions = 4;
    [SerializeField]
    private float offset_between_points = 1;

    [SerializeField]
    private GameObject initiate;
    [SerializeField]
    private GameObject player_line_trigger;

    private List<GameObject> line_positions = new List<GameObject>();
    public List<GameObject> LinePositions
    {
        get { return line_positions; }
    }

    [SerializeField]
    private Transform judging_position;
    public Transform JudgingPosition
    {
        get { return judging_position; }
        set { judging_position = value; }
    }

    [SerializeField]
    private List<GameObject> side_positions = new List<GameObject>();

    [SerializeField]
    private List<GameObject> line_list = new List<GameObject>();
    public List<GameObject> LineList
    {
        get { return line_list; }
        set { line_list = value; }
    }

    [SerializeField]
    private List<GameObject> stairs_good = new List<GameObject>();
    public List<GameObject> StairsGood
    {
        get { return stairs_good; }
    }
    [SerializeField]
    private List<GameObject> stairs_bad = new List<GameObject>();
    public List<GameObject> StairsBad
    {
        get { return stairs_bad; }
    }

    [SerializeField]
    private float max_time_between_line_movement = 5f;
    [SerializeField]
    private float max_time_between_spawn = 10f; 
    
    private bool player_is_inline;
    public bool PlayerIsInLine
    {
        get { return player_is_inline; }
        set { player_is_inline = value; }
    }

    private bool player_is_first;
    public bool PlayerIsFirst
    {
        get { return player_is_first; }
        set { player_is_first = value; }
    }

    private bool stop_spawn = false;
    public bool StopSpawn
    {
        get { return stop_spawn; }
        set { stop_spawn = value; }
    }

    private float current_time_passed;
    private float curren_time_spawn;

    private bool last_initiate_in_line;
    public bool LastInitiateInLine
    {
        get { return last_initiate_in_line; }
        set { last_initiate_in_line = value; }
    }

    public FInteractiveDoor puerta_final;

    public bool initialized = false;

    [SerializeField]
    private GameObject colliders;

    void Awake()
    {
        // Registered in Awake so each initiate's Start can read Singleton.Instance.LineLogic.
        Singleton.Instance.LineLogic = this;

        // Created here if serialization left no instance, so listeners can subscribe safely.
        if (MoveLineEvent == null)
        {
            MoveLineEvent = new UnityEvent();
        }
    }

	// Use this for initialization
	void Start ()
    {
        DeActivateColliders();
        // Initialize runs each time the door raises the event.
        puerta_final.OnOpenFirstDoor += Initialize;
	}

    void Initialize()
    {
        CreateAllPositions();
        AddInitialInitiates();

        initialized = true;
    }

	// Update is called once per frame
	void Update ()
    {
        if(initialized)
        {
            TimeMovement();       
            if (!stop_spawn)
            {
                TimeSpawn();
            }
        }

    }

    private void TimeMovement()
    {
        current_time_passed += Time.deltaTime;

        if (current_time_passed > max_time_between_line_movement)
        {
            // The head is removed before the event, so everyone else shifts down by one: the
            // figure at index 1 becomes index 0 and targets the judging position. The removed
            // figure is not found in the list and keeps its old target.
            RemoveFirstInLine();
            MoveInitiatesInLine();
            // Timer is set to zero, so any overshoot past the interval is dropped.
            current_time_passed = 0;
        }
    }

    private void TimeSpawn()
    {
        curren_time_spawn += Time.deltaTime;

        if (curren_time_spawn > max_time_between_spawn)
        {
            CreateNewInitiate();
            curren_time_spawn = 0;
        }
    }

    public void ModifyLineTime(float _max)
    {
        max_time_between_line_movement = _max;
        // The timer restarts so the new interval counts from this call.
        current_time_passed = 0;
    }

    public void MoveInitiatesInLine()
    {
        MoveLineEvent.Invoke();
    }

    private void AddInitialInitiates()
    {
        line_list.Clear();
        for (int i = 0; i < number_of_positions; i++)
        {
            GameObject go = Instantiate(initiate, line_positions[i].transform.position, Quaternion.identity) as GameObject;
            go.name = "Initiate";
            if (i == 0)
            {
                // The first figure starts as FIRSTINLINE and the rest as INLINE. Neither is
                // DEFAULT, so their Start does not walk them to a spawn slot.
                go.GetComponent<FInitiateBehaviour>().current_state = FInitiateBehaviour.MYSTATE.FIRSTINLINE;
            }
            else
            {
                go.GetComponent<FInitiateBehaviour>().current_state = FInitiateBehaviour.MYSTATE.INLINE;
            }

            AddLastOfLine(go);
        }

        // The player's join trigger sits on the last filled slot and is parented to the last
        // initiate, so it moves along with the line.
        player_line_trigger.transform.position = line_positions[line_list.Count - 1].transform.position;
        player_line_trigger.transform.parent = line_list[line_list.Count - 1].transform;
    }

    private int SelectSideSpawn()
    {
        // The int overload of Random.Range excludes its max, so every side position can be
        // picked; with one side position this always returns 0.
        return Random.Range(0, side_positions.Count);
    }

    public void CreateNewInitiate()
    {      
        // Spawns stop once line_size objects are in the list. The new entry's index is then at
        // most line_size - 1, which is a valid LinePositions index.
        if(line_list.Count<line_size)
        {
            CreateInitiateNoDelay();
        }
    }
    public void CreateInitiateNoDelay()
    {
        GameObject go = Instantiate(initiate, side_positions[SelectSideSpawn()].transform.position, Quaternion.identity) as GameObject;
        go.name = "Initiate";

        // DEFAULT makes the initiate's Start call MoveOnSpawn and walk from the side point to its
        // slot.
        go.GetComponent<FInitiateBehaviour>().current_state = FInitiateBehaviour.MYSTATE.DEFAULT;
        AddLastOfLine(go);
    }

    public void RemoveFirstInLine()
    {
        if (line_list.Count > 0)
        {
            line_list.RemoveAt(0);
        }
    }

    public void AddPlayerToLine(GameObject _go)
    {
        PlayerIsInLine = true;
        _go.GetComponent<FInitiateBehaviour>().ImPlayer = true;
        // The player gets the prefab's speeds so it moves like the NPCs.
        _go.GetComponent<FInitiateBehaviour>().BaseSpeed = initiate.GetComponent<FInitiateBehaviour>().BaseSpeed;
        _go.GetComponent<FInitiateBehaviour>().InLineSpeed = initiate.GetComponent<FInitiateBehaviour>().InLineSpeed;
        AddLastOfLine(_go);
        // Once the player has joined, the trigger is parked far away and reparented to this
        // object.
        player_line_trigger.transform.position = new Vector3(100, 100, 100);
        player_line_trigger.transform.parent = transform;
    }

    public void AddLastOfLine(GameObject _go)
    {
        line_list.Add(_go);
    }

    public void ActivateColliders()
    {
        if(colliders!=null)
        {
            colliders.SetActive(true);
        }
    }

    public void DeActivateColliders()
    {
        if (colliders != null)
        {
            colliders.SetActive(false);
        }
    }
    private void CreateAllPositions()
    {
        DeActivateColliders();
        line_positions.Clear();
        for (int i = 0; i < line_size; i++)
        {
            // Slots run backward along -forward from this object. With an offset of 1 and
            // line_size 4, they sit 0, 1, 2 and 3 units behind it.
            CreateLinePositionAt(transform.position + offset_between_points * i * -transform.forward);
        }
    }

    private void CreateLinePositionAt(Vector3 _v)
    {
        GameObject go = new GameObject();
        go.name = "Line Position";
        go.transform.position = _v;
        go.transform.parent = this.transform;
        line_positions.Add(go);
    }
}
