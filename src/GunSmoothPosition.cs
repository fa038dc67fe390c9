/*
 * Sways the gun. Each unpaused frame, scaled mouse movement and horizontal move input are added to
 * the local position, and the sum is lerped back toward the position captured in Awake, so the gun
 * trails the input and settles when it stops.
 */
using UnityEngine;

public class GunSmoothPosition : MonoBehaviour {

	public float moveDelay = 1.0F;
	public float mouseSensitivity = 1.0F;
	public float moveSensitivity = 1.0F;
	
	public float InputX;
	public float InputY;
	
	Vector3 defaultPosition = Vector3.zero;
	Vector3 currentPosition = Vector3.zero;
	
	// Use this for initialization
	void Awake () {
		defaultPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {

		if(Game.pause)return;
       
		InputX = Input.GetAxis("Mouse X") * mouseSensitivity;
		InputY = Input.GetAxis("Mouse Y") * mouseSensitivity;
		
		InputX += Input.GetAxis("Horizontal") * moveSensitivity;
		
		currentPosition = transform.localPosition;
		Vector3 space = new Vector3(InputX, InputY, 0);
		Vector3 position = currentPosition + space;
	
		// With moveDelay 1 at 60 fps the factor is about 0.017, so only a small share of the
		// offset is pulled back each frame.
		transform.localPosition = Vector3.Lerp(position, defaultPosition, Time.deltaTime * moveDelay);
	}
}
