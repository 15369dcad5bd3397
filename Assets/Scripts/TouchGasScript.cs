/*
 * Acts as an on-screen gas button: a GUITexture near the lower right reports buttonPressed while
 * the finger that first touched it stays down.
 */
using UnityEngine;

[RequireComponent (typeof(GUITexture))]

public class TouchGasScript : MonoBehaviour {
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
        // Sizes derive from a third of the screen height; at 720 pixels high that is 240, giving a
        // 180-pixel square 360 pixels left of the right edge and 60 up.
        gui.pixelInset = new Rect(Screen.width - joystickSize * 6/4, joystickSize/4, joystickSize*3/4, joystickSize*3/4);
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


            // Only one finger is tracked; while pressed, other touches are ignored, and the press
            // also ends when no touches remain.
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
