/*
 * Combines the joystick's horizontal axis with the gas and stop pads into one input vector each
 * frame.
 */
using UnityEngine;

public class TouchInputScript : MonoBehaviour {
    public TouchJoystickScript joystick;
    public TouchGasScript gasPad;
    public TouchStopScript stopPad;
    [HideInInspector] public Vector2 input;
    
    private Vector2 axis;
    
    //Gets the input.
    private Vector2 GetAxis() {
        
        axis = new Vector2(joystick.axis.x, axis.y);
        
        // Gas wins when both pads are held: y is 1 for gas, -1 for stop and 0 for neither, and the
        // joystick's own y is never used.
        if (GetGasButton()) {
            axis = new Vector2(axis.x, 1);
        } else if (GetStopButton()) {
            axis = new Vector2(axis.x, -1);
        } else {
            axis = new Vector2(axis.x, 0f);
        }
        
        return axis;
    }
    
    private bool GetGasButton() {
        return gasPad.buttonPressed;
    }
    private bool GetStopButton() {
        return stopPad.buttonPressed;
    }
    
    void Update() {
        input = GetAxis();
    }
}
