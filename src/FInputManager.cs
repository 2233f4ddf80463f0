using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// This class its used for control an specific axis input,
/// READ DOC, because its complicate.
/// </summary>
public class AxisInput
{
	/// <summary>
	/// Also the prefix of the messages sent, as name_axis plus "Down" or "Up".
	/// </summary>
	public string name_axis;
	private bool pressed;
	private InputManager input_manager;
	private float high_value;
	private float low_value;
	public bool single_pressed = true;

    /// <summary>
    /// For each axis / joystick input, we are gonna create an AxisInput
    /// for control the input values, for not repeating it.
    /// </summary>
	public void SetInput(string _name, float _high_value, float _low_value)
	{
		name_axis = _name;
        high_value = _high_value;
        low_value = _low_value;
		input_manager = Singleton.Instance.InputManager;
	}

	public void ModifyAxisValues(float _high_value, float _low_value)
	{
		high_value = _high_value;
		low_value = _low_value;
	}
	
	/// <summary>
	/// We control the values if its pressed, the create an input name, 
	/// for the proper instance, to control controller inputs.
	/// In inputManager we have what does each input.
	/// </summary>
	public void UpdateInput()
	{
        // Between low and high the state does not change, which keeps a stick near the threshold
        // from flickering.
        if (Input.GetAxis(name_axis) > high_value)
		{
			// With single press off, Down is sent again every frame while the axis stays above the
			// high value.
			if (!single_pressed)
			{
				pressed = false;	
			}
			
			if (!pressed)
			{
				input_manager.SendInput (name_axis+"Down");
			}		
			pressed = true;
		}
        else if (Input.GetAxis(name_axis) < low_value)
		{
			// Up is sent only after a Down, so a stick starting low sends nothing.
			if (pressed)
			{
				input_manager.SendInput (name_axis+"Up");
			}
			pressed = false;
		}	
	}
}

/// <summary>
/// Input manager. This input manager will manage the thing and
/// will responsible to decide what to do with the entry.
/// </summary>
public class InputManager : MonoBehaviour 
{

    /// <summary>
    /// All types of input, mouse or gamepad. The gamepad must
    /// be connected all the time.
    /// </summary>
	public enum INPUT_TYPE
	{
		MOUSE,
		GAMEPAD
	}
    /// <summary>
    /// A stick counts as pressed above 0.75 and released below 0.25.
    /// </summary>
    private const float default_high_value = 0.75f;
    private const float default_low_value = 0.25f;
    public string name_focused;
    public INPUT_TYPE actual_type;

    /// <summary>
	/// Button inputs, that obviously are defined in editor.
	/// </summary>
	public List<string> list_button_inputs = new List<string>();
    
    /// <summary>
    /// A delegate for know when its changed another input state (mouse-gamepad)
    /// </summary>
    public delegate void DefaultDelegate();
    public event DefaultDelegate OnInputChange;

	/// <summary>
	/// Input axis inputs, normally dpad and axis's joystick.
	/// Defined on editor too, most the names on the game.
	/// </summary>
	public List<string> list_axis = new List<string>();
	public bool single_press = true;
	private float high_value = default_high_value;
	private float low_value = default_low_value;
	private List<AxisInput> list_axis_input = new List<AxisInput>();

	// All object who requires input will be here, and the 
	// logic for send the information is hight down in the object hierarchy.
	public Stack input_receivers = new Stack();
	private string name_joystick;
	private bool block_input;
    private bool ignore_next_input;

	// We control the input block.
	public bool BlockInput 
	{
		get 
		{
			return block_input;
		}
		set 
		{
			block_input = value;
		}
	}
	void Awake ()
	{
		Singleton.Instance.InputManager = this;

        // We check if the gamepad its connected for setting the input on gamepad or mouse.
        if (IsGamepadConnected())
        {
            actual_type = INPUT_TYPE.GAMEPAD;
        }
        else
        {
            actual_type = INPUT_TYPE.MOUSE;
        }
	}
	// Use this for initialization
	void Start () 
	{
		
		ConfigureInputs();
		ConfigureAxisInput();

	}
	
    // Useless.
	void ConfigureInputs()
	{
	}

    // This confifure the axis inputs with the values and 
	// name axis that was setted in editor.
	void ConfigureAxisInput()
	{
	    for (int i = 0; i < list_axis.Count;i++)
		{
		    AxisInput t_axis = new AxisInput();
		    t_axis.SetInput(list_axis[i],high_value,low_value);
		    t_axis.single_pressed = single_press;
	        list_axis_input.Add(t_axis);
		}
	}

	public void ModifyAxisValues(float _high, float _low)
	{
		high_value = _high;
		low_value = _low;
		for (int i = 0; i < list_axis_input.Count;i++)
		{
			list_axis_input[i].ModifyAxisValues(high_value,low_value);
		}
	}

	public void ResetAxisValues()
	{
		ModifyAxisValues(default_high_value,default_low_value);
	}

    // We insert a new receiver into the stack,
	// the last object inserted its receiving all input,
	// when a object its deleted from stack, the next oject
	// in the stack will receive the inputs.
	public void EnqueReceiver(GameObject _go)
	{
		name_focused = _go.transform.name;
        input_receivers.Push(_go);
	}

    // When a receiver its no longer needed, we call this for delete
	// from stack, and the next last object will receive the inputs.
	public void DequeReceiver()
	{
		// Pop throws on an empty stack, so every dequeue must match an earlier enqueue.
        input_receivers.Pop();
       
        // With no receiver left, name_focused keeps the name of the removed object.
        if (input_receivers.Count>0)
        {
            GameObject t_go_foc = input_receivers.Peek() as GameObject;
            name_focused = t_go_foc.transform.name;
        }
    }
    // For debugging porpouse we check which object are receiving messages, 
	// hierarchy not tree.
	public void DebugReceivers()
	{
        object[] _list = input_receivers.ToArray();
        for (int k = 0; k < _list.Length;k++)
        {
            GameObject t_go = input_receivers.ToArray()[k] as GameObject;
            Debug.Log("receiver "+t_go.name);
        }
	}

	// Send to the parent of the actual last inserted.
	public void SendToParent(string _input)
	{
		
		if(input_receivers.Count>=2)
		{
			// ToArray lists the stack from top down, so index 1 is the receiver just below the
			// focused one.
			GameObject t_go = input_receivers.ToArray()[1] as GameObject;
			t_go.SendMessage(_input);
		}
		else
		{
			Debug.LogError ("Parent doesnt exist");
		}
	}

	public GameObject GetGOFocused()
	{
		return input_receivers.Peek() as GameObject;
	}

	// Send it to the parent of a specific receiver.
	public void SendToParent(string _input, GameObject _sender)
	{
		int t_index = -1;
		if (!input_receivers.Contains(_sender))
		{
			return;
		}

		for (int i = 0; i < input_receivers.Count;i++)
		{
			if (input_receivers.ToArray()[i] == _sender)
			{
				// The receiver below the sender is the next index; the sender at the bottom gives
				// an index past the end and nothing is sent.
				t_index = i+1;
				break;
			}
		}

		if (t_index >= input_receivers.Count || t_index < 0)
		{
			return;
		}

		GameObject t_go = input_receivers.ToArray()[t_index] as GameObject;
		t_go.SendMessage(_input);

	}

	// Send to a specific object, by its index.
	public void SendToEspecific(int _index, string _input)
	{
		// Index 0 is the top of the stack, matching ToArray order.
		if (_index >= input_receivers.Count || _index < 0)
		{
			return;
		}

		GameObject t_go = input_receivers.ToArray()[_index] as GameObject;
		t_go.SendMessage(_input);
	}


	// Controlls if the gamepad its connected, and if its, are we using it? :)
	private bool IsGamepadConnected()
	{
        if (Input.GetJoystickNames().Length > 0)
        {
            for (int i = 0; i < Input.GetJoystickNames().Length;i++)
            {
	            // Unity can list empty names for unplugged pads, so only a non-empty name counts
	            // as connected.
	            if (!string.IsNullOrEmpty(Input.GetJoystickNames()[i]))
	            {
	                return true;
	            }
            }
        }
        else
        {
            return false;
        }
		return false;
		
	}

	// Get the axis values with a string to control one or another axis,
	// such as vertical or horizontal axis . 
	public float GetAxis(string _name)
	{
		for (int i = 0; i < list_axis.Count;i++)
		{
			// Only axes listed in the editor are read; any other name returns -100, which callers
			// must treat as invalid.
			if (list_axis.Contains(_name))
			{
				return Input.GetAxis(_name);
			}
		}

		return -100f;
	}

	// Update is called once per frame
	void Update () 
	{
        // We will track if the mouse or the gamepad is enabled
        // and throw an event for know what its used on every state, 
        // and print a text or make the changes.
        if (actual_type == INPUT_TYPE.MOUSE)
        {
            if (IsGamepadConnected())
            {
                actual_type = INPUT_TYPE.GAMEPAD;
                if (OnInputChange != null)
                {
                    OnInputChange();
                }

                Cursor.visible = false;
            }
            // The mouse its gonna be showed if the gamepad its not connected.
        }
        else if (actual_type == INPUT_TYPE.GAMEPAD)
        {
            if (!IsGamepadConnected())
            {
                actual_type = INPUT_TYPE.MOUSE;
                if (OnInputChange != null)
                {
                    OnInputChange();
                }

                Cursor.visible = true;
            }
        }
        // We check if theres object requiring inputs, if not, this is trashed, and the 
        // inputs are not sended.
		if (input_receivers.Count<=0)
		{
			return;
		}

		// We "fake" send the input messages if we are not using a gamepad, we fake
		// the inputs for mouse, and this will be contained in the script.
		// If not we check for inputs from gamepad 360, and the dpad vertical and horizontal.
		for (int i = 0; i < list_button_inputs.Count;i++)
		{
		    if (UnityEngine.Input.GetButtonUp(list_button_inputs[i]))
			{
		        // Up is sent before Down, so a press and release in the same frame arrive in that
		        // order.
		        SendInput(list_button_inputs[i] + "Up");
			}

			if (UnityEngine.Input.GetButtonDown (list_button_inputs[i]))
			{
				SendInput (list_button_inputs[i]+"Down");
			}
		}

	    // Axis inputs are polled only in gamepad mode; buttons are sent in both modes.
	    if (actual_type == INPUT_TYPE.MOUSE)
	    {
	    }
	    else
	    {
	        UpdateJoystickInputs();
	    }
	}

    // Update the axis inputs for the joystick.
	void UpdateJoystickInputs()
	{
		if (actual_type==INPUT_TYPE.MOUSE)
            return;

		for (int i = 0; i < list_axis_input.Count;i++)
		{
			list_axis_input[i].UpdateInput();
		}
	}

	// Final method, we send input with the object focused,
	// we check if its the gamepad we are using, and we to this and replace them with
	// either gamepad or mouse, due to update method has axisinput and button input.
	public void SendInput(string _inputName)
	{
		if (block_input)
			return;

        // To make the swithching "sit stand state" not too fast.
        if (ignore_next_input)
        {
            ignore_next_input = false;
            return;
        }

		string t_input = _inputName;
		// Names with "gamepad" or "mouse" reach receivers only in their own mode, with the suffix
		// removed, so both variants map to one handler.
		if (_inputName.Contains("gamepad"))
		{
            if (actual_type == INPUT_TYPE.GAMEPAD)
			{
				t_input = t_input.Replace("_gamepad",string.Empty);
			}
			else
			{
				return;
			}
		}
		else if (_inputName.Contains("mouse"))
		{
			if (actual_type==INPUT_TYPE.MOUSE)
			{
				t_input = t_input.Replace("_mouse",string.Empty);
			}
			else
			{
				return;
			}
		}

		GameObject t_go = input_receivers.Peek() as GameObject;
		// Receivers implement methods named "OnInput" plus the input and suffix, for example
		// OnInputInteractDown.
		string t_message = "OnInput" + t_input;
		// A receiver without the method is ignored instead of logging an error.
		t_go.SendMessage (t_message,SendMessageOptions.DontRequireReceiver);
		Debug.Log ("pulso "+t_message+" en "+t_go.name);
	}

	public void ActivateSinglePress(bool _value)
	{
		single_press = _value;
		for (int i = 0; i < list_axis_input.Count; i++)
		{
			list_axis_input[i].single_pressed = single_press;
		}
	}

    // Used when changing between state "sit" and "stand"
    public void IgnoreNextInput()
    {
        ignore_next_input = true;
    }

    public INPUT_TYPE GetActualType()
    {
        return actual_type;
    }
}
