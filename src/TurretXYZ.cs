/*
 * Turret with separate rotators. The animation on hRotator's first child opens on player entry and
 * closes on exit, queued behind a playing clip. During a stay, the laser turns on and vRotator's
 * first child plays "fire" when idle. Each unpaused frame, hRotator yaws toward the player at its
 * own height.
 */
using UnityEngine;

public class TurretXYZ : MonoBehaviour {
	
	public GameObject laser;
	public GameObject player;
	public Transform hRotator;
	public Transform vRotator;
	
	void Start () {
	    player = GameObject.FindGameObjectWithTag("Player");
		hRotator.GetChild(0).animation.Play ("close");
		laser.SetActiveRecursively (false);
	}
	
	void OnTriggerEnter (Collider other){
		if (other.tag == "Player") {			
			if(!hRotator.GetChild(0).animation.isPlaying)
				hRotator.GetChild(0).animation.Play ("open");
			else
				hRotator.GetChild(0).animation.PlayQueued ("open");
		}
	}
	
	void OnTriggerExit (Collider other){
		if (other.tag == "Player") {			
			if(!hRotator.GetChild(0).animation.isPlaying){
				laser.SetActiveRecursively (false);
				hRotator.GetChild(0).animation.Play ("close");
			}
			else {
				laser.SetActiveRecursively (false);
				hRotator.GetChild(0).animation.PlayQueued ("close");
			}
		}
	}
	
	void OnTriggerStay (Collider other){
		if(other.tag == "Player" && !vRotator.GetChild(0).animation.isPlaying){
				laser.SetActiveRecursively (true);
				vRotator.GetChild(0).animation.Play ("fire");
		}
	}
	
	void Update () {
		if(GUIMainObject.paused)return;
    
		Vector3 target = player.transform.position;
    	target.y = hRotator.position.y;
    	hRotator.LookAt(target);
	}
	
	/// <summary>
	/// Returns, per axis, the angle in degrees between the vector and the same vector with that
	/// component zeroed; for example, (1,0,1) gives 45, 45 and 0.
	/// </summary>
	Vector3 GetVectorRotation(Vector3 vector){
		float x = Vector3.Angle( vector, new Vector3(0.0F, vector.y, vector.z));
		float y = Vector3.Angle( vector, new Vector3(vector.x, vector.y, 0.0F));
		float z = Vector3.Angle( vector, new Vector3(vector.x, 0.0F, vector.z));
		
		return new Vector3(x,y,z);
	}
}
