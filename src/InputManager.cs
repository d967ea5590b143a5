/*
 * Gathers each frame's input into public fields that other scripts read through the static
 * instance. When the on-screen touch controls are inactive, the values come only from Unity's
 * Horizontal and Vertical axes and the Fire1 and Fire2 buttons. When they are active, touch button
 * states are OR-ed with the physical ones and touch axes are added to the input axes.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

    public static InputManager instance;

    public KeyCode aKey = KeyCode.LeftAlt; // 'a' key
    public KeyCode bKey = KeyCode.Space; // spacebar key

    public OnScreenController touchControls;

    public float xAxis;

    public float yAxis;

    public bool buttonADown;

    public bool buttonB;

    /// <summary>
    /// buttonBDown is true only in the frame Fire2 goes down, while buttonB stays true for as long
    /// as it is held.
    /// </summary>
    public bool buttonBDown;

    // Use this for initialization
    void Awake () {
        instance = this;
    }
	
	// Update is called once per frame
    // Update() put the inputs in results and if we are on a mobile device combine with onTouch values.
	void Update ()
    {
        // touchControls must be assigned. Because activeInHierarchy is checked, an inactive parent
        // also selects the keyboard-only branch.
        if (touchControls.gameObject.activeInHierarchy == false)
        {
            if (Input.GetButtonDown("Fire2"))
            {
                buttonBDown = true;
            }
            else
            {
                buttonBDown = false;
            }

            if ( Input.GetButton("Fire2"))
            {
                buttonB = true;
            }
            else
            {
                buttonB = false;
            }

            if (Input.GetButtonDown("Fire1"))
            {
                buttonADown = true;
            }
            else
            {
                buttonADown = false;
            }

            xAxis = Input.GetAxis("Horizontal");
            yAxis = Input.GetAxis("Vertical");
        }
        else
        {
            buttonBDown = touchControls.buttonBDown || Input.GetButtonDown("Fire2");
            buttonB = touchControls.buttonB || Input.GetButton("Fire2");
            buttonADown = touchControls.buttonADown || Input.GetButtonDown("Fire1");
            // The axes are summed without clamping, so touch 1 plus keyboard 1 gives 2.
            xAxis = touchControls.xAxis + Input.GetAxis("Horizontal");
            yAxis = touchControls.yAxis + Input.GetAxis("Vertical");
        }
    }
}
