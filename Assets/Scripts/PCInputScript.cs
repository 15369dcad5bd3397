/*
 * Copies Unity's Horizontal and Vertical input axes into input every frame for other scripts to
 * read.
 */
using UnityEngine;

public class PCInputScript : MonoBehaviour {
    
    [HideInInspector] public Vector2 input;
    
    void Start () {
        input = new Vector2 (0, 0);
    }
    
    void Update () {
        input = new Vector2 (
            Input.GetAxis ("Horizontal"),
            Input.GetAxis ("Vertical"));
    }
}
