using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MonoBehaviour with a debug switch for log and draw, and look-ups of behaviours by interface.
/// </summary>
public class UnityBehaviour : MonoBehaviour {
	public bool debug;

	protected void log(object message) {
		if (debug)
			Debug.Log(name + ": " + message);
	}

	protected void draw(Vector3 point, Vector3 direction, Color color) {
		if (debug)
			Debug.DrawRay(point, direction, color);
	}

	/// <summary>
	/// Every active and enabled behaviour in the scene whose class implements the named interface.
	/// </summary>
	public Object[] FindObjectsOfInterface(string interfaceName) {
		List<Object> found = new List<Object>();
		foreach (MonoBehaviour behaviour in FindObjectsOfType(typeof(MonoBehaviour))) {
			if (behaviour.enabled && behaviour.GetType().GetInterface(interfaceName) != null)
				found.Add(behaviour);
		}
		return found.ToArray();
	}

	/// <summary>
	/// The first behaviour on this object that is a T, or null.
	/// </summary>
	public T GetInterfaceElement<T>() where T : class {
		foreach (Component component in GetComponents(typeof(MonoBehaviour))) {
			T element = component as T;
			if (element != null)
				return element;
		}
		return null;
	}
}
