using UnityEngine;

/// <summary>
/// The in-game GUI: the pause state for other scripts and popup messages.
/// </summary>
public class GUIMainObject : MonoBehaviour {
	public static bool paused {
		get { return Game.pause; }
	}

	/// <summary>
	/// Shows the message with the text and restarts its HideOnTime, if it has one.
	/// </summary>
	public void PopupMessage(Transform message, string text) {
		if (message.guiText != null)
			message.guiText.text = text;
		message.gameObject.active = true;

		HideOnTime hide = message.GetComponent<HideOnTime>();
		if (hide != null)
			hide.ResetTimer();
	}
}
