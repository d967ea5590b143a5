using UnityEngine; using UnityEngine.UI;

/// <summary>
/// Sends one of two messages every frame, so receivers must tolerate repeated calls while held or
/// released.
/// </summary>
public class TouchButton : Button
{
	private GameObject eventObject;
	// Set the name of these functions from within Unity Inspector.
	public string pressedFunctionName;
	public string releaseFunctionName;
	
	// Use this for initialization
	void Start() {
		base.Start();
		// Needs an object named OnScreenController in the scene at start, or Update fails.
		eventObject = GameObject.Find("OnScreenController");
	}
	
	// Update is called once per frame
	void Update() {
		if(IsPressed()) {
			eventObject.SendMessage(pressedFunctionName);
		} else {
			eventObject.SendMessage(releaseFunctionName);
		}
	}
}
