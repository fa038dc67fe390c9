using UnityEngine;

/// <summary>
/// A level-selection button: clicking it loads its level unless LevelSelectionManager locked it.
/// </summary>
public class ButtonCube : MonoBehaviour {
	public string level;
	public bool locked;

	/// <summary>
	/// Applies the lock just set: a locked button's collider is off, so it takes no clicks.
	/// </summary>
	public void Init() {
		collider.enabled = !locked;
	}

	void OnMouseUp() {
		Messenger<string>.Invoke("LoadLevel", level);
	}
}
