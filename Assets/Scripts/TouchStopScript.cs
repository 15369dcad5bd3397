/*
 * Acts as an on-screen stop button: a GUITexture at the right edge reports buttonPressed while the
 * finger that first touched it stays down.
 */
using UnityEngine;

[RequireComponent (typeof(GUITexture))]

public class TouchStopScript : MonoBehaviour {
    
    [HideInInspector]
    public bool buttonPressed = false;
    
    private GUITexture gui;
    private int touchCount;
    private Touch touch;
    private int i;
    
    private int fingerId;
    private float joystickSize;
    
    void Start() {
        
        joystickSize = Screen.height/3;
        
        gui = GetComponent<GUITexture>();
        // At 720 pixels high the third is 240, giving a 180-pixel square flush with the right edge
        // and 180 up, above the gas pad's 60.
        gui.pixelInset = new Rect(Screen.width - joystickSize * 3/4, joystickSize*3/4, joystickSize*3/4, joystickSize*3/4);
        buttonPressed = false;
        
        fingerId = -1;
    }
    
    void Update() {
        
        touchCount= Input.touchCount;
        
        if (touchCount == 0) {
            buttonPressed = false;
            return;
        }

        for (i=0; i<touchCount;i++) {
            touch = Input.GetTouch(i);


            // Only one finger is tracked; other touches are ignored while pressed, and the press
            // ends when that finger lifts or no touches remain.
            if  (!buttonPressed  &&   (touch.phase == TouchPhase.Began)   &&   gui.HitTest(touch.position)) {
                buttonPressed = true;
                fingerId = touch.fingerId;
            } else if (buttonPressed == true && touch.fingerId == fingerId &&
                      (touch.phase == TouchPhase.Ended ||
                       touch.phase == TouchPhase.Canceled)) {
                // The button was pressed and the set finger goes up, we released it
                fingerId = -1;
                buttonPressed = false;  
            }
        }
    }
}
