/*
 * When the player enters, it locks their input and fades out, then after one second loads
 * nextLevel; an empty nextLevel loads nothing.
 */
using UnityEngine;

public class FinishTrigger : MonoBehaviour {
	
	public string	nextLevel			= string.Empty;
	
	void OnTriggerEnter (Collider other) {
		
		if(other.tag == "Player") {
			other.GetComponent<PlayerInputController>().PlayerLock(true, true);
			Fader.FadeOut();
			
			Invoke("LoadNext", 1f);
		}
	}

	void LoadNext() {
		if(nextLevel != string.Empty) {
			Game.LoadLevel(nextLevel);
		}
	}

	void OnDrawGizmos () {
		Gizmos.DrawIcon (transform.position, "FinishPoint.tif");
	}
}
