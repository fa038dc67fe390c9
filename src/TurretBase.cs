/*
 * Drives a turret from trigger events for objects tagged "Player". It starts closed with the laser
 * off. It opens on entry, queued behind any playing clip. During a stay it turns the laser on and
 * plays "fire" whenever no clip is playing. On exit it turns the laser off and closes.
 */
using UnityEngine;

public class TurretBase : MonoBehaviour {
public GameObject laser;
	
	protected virtual void Start () {
		animation.Play ("close");
		laser.SetActiveRecursively (false);
    }

	void OnTriggerEnter (Collider other){
		if (other.tag == "Player") {			
			if(!animation.isPlaying)
				animation.Play ("open");
			else
				animation.PlayQueued ("open");
		}
	}
	
	void OnTriggerExit (Collider other){
		if (other.tag == "Player") {			
			if(!animation.isPlaying){
				laser.SetActiveRecursively (false);
				animation.Play ("close");
			}
			else {
				laser.SetActiveRecursively (false);
				animation.PlayQueued ("close");
			}
		}
	}
	
	void OnTriggerStay (Collider other){
		if(other.tag == "Player"){
			if(!animation.isPlaying){
				laser.SetActiveRecursively (true);
				animation.Play ("fire");
			}
		}
	}
}
