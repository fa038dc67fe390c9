using UnityEngine;

namespace ExtensionMethods {
	/// <summary>
	/// Show(true) activates the object with all its children, Show(false) deactivates them.
	/// </summary>
	public static class GameObjectExtensions {
		public static void Show(this GameObject target, bool show) {
			target.SetActiveRecursively(show);
		}
	}
}
