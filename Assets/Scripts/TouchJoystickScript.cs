/*
 * Provides a floating virtual joystick: a touch that begins in the bottom-left third of the screen
 * moves the knob and its base to that point. The same finger's drag is turned into axis as its
 * offset divided by half the knob size. Start sizes both textures from the screen height, and
 * ResetJoystick returns them to a rest position and zeroes axis when the tracked finger lifts.
 */
using UnityEngine;

[RequireComponent (typeof(GUITexture))]

public class TouchJoystickScript : MonoBehaviour {
    
    public GUITexture guiBase;
    
    [HideInInspector]
    public Vector2 axis;
    
    private GUITexture gui;
    private int touchCount;
    private Touch touch;
    
    
    private bool movingJoystick;
    private int fingerId; // Get the id of the finger that interacts with the joystick
    
    private Vector2 deadPosition; // Position when the joistick isnt being touched
    private Vector2 initialJoystickPosition;
    private Vector2 halfJoystickSize;
    
    private int i;
    private Vector2 thirdScreenSize;


    void Start() {
        
        gui = GetComponent<GUITexture>();
        // The knob becomes a square a third of the screen high, offset by half its previous
        // inspector width; the base copies the new size.
        gui.pixelInset = new Rect(gui.pixelInset.width / 2, 0, Screen.height/3, Screen.height/3);
        
        guiBase.pixelInset = new Rect(gui.pixelInset.width / 2, 0, gui.pixelInset.width, gui.pixelInset.width);
        
        
        thirdScreenSize = new Vector2(Screen.width/3, Screen.height/3);
        halfJoystickSize = new Vector2(gui.pixelInset.width/2, gui.pixelInset.height/2);
        // Rest position: half a knob width from the left edge at the bottom, used by ResetJoystick
        // for both textures.
        initialJoystickPosition = new Vector2(halfJoystickSize.x, 0);
        
        deadPosition = new Vector2(initialJoystickPosition.x, initialJoystickPosition.y);
        
        axis = new Vector2(0, 0);
        
        ResetJoystick();
    }
    
    void ResetJoystick() {
        movingJoystick = false;
        fingerId = -1;
        deadPosition = new Vector2(initialJoystickPosition.x, initialJoystickPosition.y);
        gui.pixelInset = new Rect(initialJoystickPosition.x, initialJoystickPosition.y, gui.pixelInset.width, gui.pixelInset.height);
        
        guiBase.pixelInset = new Rect(initialJoystickPosition.x, initialJoystickPosition.y, gui.pixelInset.width, gui.pixelInset.height);
        axis = new Vector2(0f, 0f);
    }
    
    void Update() {
        
        touchCount = Input.touchCount;

        // With no touches only the moving flag clears; axis, fingerId and the textures keep their
        // state until the tracked finger reports Ended or Canceled.
        if (touchCount == 0) {
             movingJoystick = false;
            return;
        }


        for (i=0; i<touchCount;i++) {
            touch = Input.GetTouch(i);

            if (!movingJoystick && touch.phase==TouchPhase.Began) {
                // thirdScreenSize bounds the start zone, so touches that begin elsewhere never
                // grab the stick.
                if (touch.position.x < thirdScreenSize.x && touch.position.y < thirdScreenSize.y) {
                    movingJoystick=true;
                    fingerId = touch.fingerId;
                    
                    deadPosition = new Vector2(touch.position.x, touch.position.y);
                    gui.pixelInset = new Rect(deadPosition.x -halfJoystickSize.x, deadPosition.y -halfJoystickSize.y, gui.pixelInset.width, gui.pixelInset.height);
                    
                    guiBase.pixelInset = new Rect(deadPosition.x - halfJoystickSize.x, deadPosition.y -halfJoystickSize.y, guiBase.pixelInset.width, guiBase.pixelInset.height);
                }
            } else if (touch.fingerId == fingerId) {
                // Joystick finger
                if (touch.phase == TouchPhase.Ended ||
                    touch.phase == TouchPhase.Canceled) {
                    // Finger released - stop moving
                    
                    ResetJoystick();
                } else {
                    
                    
                    // Example: with half size 120 and a start at x 200, a touch at x 380 gives
                    // 1.5. That is limited to 1, and the knob's left edge is held at 200, one half
                    // size right of the start point.
                    axis = new Vector2((touch.position.x - deadPosition.x)/halfJoystickSize.x, (touch.position.y -deadPosition.y)/halfJoystickSize.y);
                    
                    
                    if (axis.x > 1) {
                        axis = new Vector2(1, axis.y);
                        gui.pixelInset = new Rect(deadPosition.x , gui.pixelInset.y, gui.pixelInset.width, gui.pixelInset.height);
                    } else if (axis.x < -1) {
                        axis = new Vector2(-1, axis.y);
                        gui.pixelInset = new Rect(deadPosition.x - 2*halfJoystickSize.x, gui.pixelInset.y, gui.pixelInset.width, gui.pixelInset.height);
                    } else {
                        gui.pixelInset = new Rect(touch.position.x - halfJoystickSize.x, gui.pixelInset.y, gui.pixelInset.width, gui.pixelInset.height);
                    }
                    
                    // Only the knob graphic is held at the edge vertically; axis.y keeps the
                    // unclamped ratio.
                    if (axis.y > 1) {
                        gui.pixelInset = new Rect(gui.pixelInset.x, deadPosition.y, gui.pixelInset.width, gui.pixelInset.height);
                    } else if (axis.y < -1) {
                        gui.pixelInset = new Rect(gui.pixelInset.x, deadPosition.y - 2*halfJoystickSize.y, gui.pixelInset.width, gui.pixelInset.height);
                    } else {
                        gui.pixelInset = new Rect(gui.pixelInset.x, touch.position.y - halfJoystickSize.y, gui.pixelInset.width, gui.pixelInset.height);
                    }
                }
            }
        }
    }
}
