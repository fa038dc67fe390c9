/*
 * Bobs the child camera while the walker is grounded or landing. The walker's current step length
 * drives a sine for the vertical offset and a half-rate cosine for the forward offset from the
 * camera's rest position. Each time the sine turns negative, one "OnStep" message is sent to this
 * object.
 */
using UnityEngine;

public class HeadBob : MonoBehaviour {

	PhysicalWalker walker;
	Transform cameraObject;

	public float bobSpeed = 1.0F;
	public float bobVertical = 1.0F;
	public float bobHorizontal = 1.0F;

	Vector3 defaultPosition = Vector3.zero;
	
	bool readyToStep;

	void Awake () {
		cameraObject = transform.FindChild("Main Camera");

		defaultPosition = cameraObject.localPosition;
		walker = GetComponent<PhysicalWalker>();
	}

	void OnEnable () {
		// Re-reads the camera rest position when re-enabled; OnDisable put the camera back on it.
		Awake ();
	}

	void OnDisable () {
		cameraObject.localPosition = defaultPosition;
	}

	void Update () {
		if(!walker.isGrounded && !walker.isLanding)
			return;
		UpdateBob ();
	}

	void UpdateBob () {
		float pos = walker.movementControl.currentStepLength;
		// Running uses the lower multiplier (0.65 against 1.1), so the bob cycles more slowly per
		// unit of step length.
		float speed = walker.inputRun ? 0.65F : 1.1F;

		float x = Mathf.Sin ( pos * ( bobSpeed * speed) );
		float z = Mathf.Cos (	pos * ( bobSpeed * speed)  / 2);
		
		cameraObject.localPosition = defaultPosition 
									+ Vector3.up * (x * bobVertical)
									+ Vector3.forward * (z * bobHorizontal);
		
		if(x < 0){
		  if(readyToStep){
		      gameObject.SendMessage("OnStep", SendMessageOptions.DontRequireReceiver);
		      readyToStep = false;
		  }
		} else {
		  readyToStep = true;
		}
		
	}
}
