/*
 * Adds yaw tracking to TurretBase: each unpaused frame, rroot turns toward the object found by the
 * "Player" tag at start, using rroot's own height for the target so it only rotates horizontally.
 */
using UnityEngine;

public class TurretXY : TurretBase {

	GameObject player;
	public Transform rroot;
	
	protected override void Start () {
		base.Start();
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	void Update () {
		if(GUIMainObject.paused)return;
    
		Vector3 target = player.transform.position;
    	target.y = rroot.position.y;
    	rroot.LookAt(target);
	}
	
	Vector3 GetVectorRotation(Vector3 vector){
		float x = Vector3.Angle( vector, new Vector3(0.0F, vector.y, vector.z));
		float y = Vector3.Angle( vector, new Vector3(vector.x, vector.y, 0.0F));
		float z = Vector3.Angle( vector, new Vector3(vector.x, 0.0F, vector.z));
		
		return new Vector3(x,y,z);
	}
}
