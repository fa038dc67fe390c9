/*
 * Jitters the object around its starting local position: every UpdateFrame frames, while
 * GUIMainObject.paused is false, each axis gets a random offset within plus or minus ShakeLimit.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour {

	public Vector3 ShakeLimit = Vector3.zero;
	public int UpdateFrame = 1;
	
	private Vector3 curPosition = Vector3.zero;
	private int currentFrame;
	
	// Use this for initialization
	void Start () {
		curPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		if(GUIMainObject.paused)return;
         
		// currentFrame starts at 0 and rises after the check. With UpdateFrame 1, shaking starts
		// on the second frame and then happens every frame; with 3, it happens every third frame
		// from the fourth.
		if(currentFrame == UpdateFrame){
			Shake();
			currentFrame = 0;
		}
		
		currentFrame ++;
	}
	
	void Shake(){
		Vector3 newPosition = Vector3.zero;
		
		newPosition.x = Random.Range(curPosition.x - ShakeLimit.x, curPosition.x + ShakeLimit.x);
		newPosition.y = Random.Range(curPosition.y - ShakeLimit.y, curPosition.y + ShakeLimit.y);
		newPosition.z = Random.Range(curPosition.z - ShakeLimit.z, curPosition.z + ShakeLimit.z);
		
		transform.localPosition = newPosition;
	}
}
