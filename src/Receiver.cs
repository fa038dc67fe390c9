using UnityEngine;

/// <summary>
/// A behaviour and the name of the method to call on it.
/// </summary>
[System.Serializable]
public class Receiver {
	public MonoBehaviour listener;
	public string method;
}
