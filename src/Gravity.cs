/*
 * Mirrors the physics gravity. While enabled, it listens for the "OnGravityChanged" message and
 * copies Physics.gravity into vector. The static gravity property reads and writes Physics.gravity
 * itself.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Gravity : MonoBehaviour, IGravityListener{
	
	public static Vector3 defaultGravity = Vector3.down * 9.8F;
	
	// Gravity vector
	public Vector3 vector = Vector3.down;
	
	// Current gravity direction
	static public Vector3 gravity { 
		get {
				return Physics.gravity;
		}
		set {
			Physics.gravity = value;
		}
	}
	
	static public Vector3 player = Vector3.down;
	
	static public Vector3 custom = Vector3.down;
	
	void OnEnable () {
		Messenger.AddListener("OnGravityChanged", OnGravityChanged);
	}
	
	void OnDisable(){
		Messenger.RemoveListener("OnGravityChanged", OnGravityChanged);
	}
	
	// Store current gravity on change
	public void OnGravityChanged () {
		vector = Physics.gravity;
	}
	
	/// <summary>
	/// Sets gravity back to defaultGravity (9.8 downward) without broadcasting a change.
	/// </summary>
	void OnGravityReset () {
		Physics.gravity = defaultGravity;
	}
}
