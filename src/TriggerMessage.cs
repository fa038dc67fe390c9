/*
 * Each entry schedules gui to pop up messageText at message after delay seconds.
 */
using UnityEngine;

public class TriggerMessage : TriggerableObject {

	public GUIMainObject		gui;
	public Transform			message;
	public float				delay;
	public string				messageText			= string.Empty;
	
	protected override void OnEnter (Collider other) {
		Invoke ("ShowMessage", delay);
	}
	
	void ShowMessage () {
		gui.PopupMessage (message, messageText);
	}
}
