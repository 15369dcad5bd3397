/*
 * Outside the editor, initializes an IntentFacade and forwards code strings to it; in the editor,
 * calls do nothing.
 */
using UnityEngine;

public class IntentScript : MonoBehaviour {

	private IntentFacade intent;
	void Start () {
		if(!Application.isEditor) {
			intent = new IntentFacade();
			intent.Init();
		}
	}
	
	public void OpenIntent(string code)
	{
		if(!Application.isEditor) intent.OpenIntent(code);
	}
}
