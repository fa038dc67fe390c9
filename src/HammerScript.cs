/*
 * Moves the object along the gravity direction at a fixed speed inside a box spanning its start
 * point and start plus limit, and stops it at the face it reaches. Stepping runs in Update, or in
 * a coroutine restarted on each gravity change when useUpdate is off. A long enough travel
 * notifies hammerListeners.
 */
using UnityEngine;
using System.Collections;

public class HammerScript : MonoBehaviour, IGravityListener {

	public Vector3 limit = Vector3.zero;
	
	public float speed;
	
	public bool useUpdate;
	
	bool hammered;
	/// <summary>
	/// World units travelled since the last stop, summed from frameVelocity while not hammered.
	/// </summary>
	float moveDistance;
	
	public Sender hammerListeners = new Sender();
	
	Vector3 frameVelocity = Vector3.zero;
	
	Bounds box = new Bounds();
	Bounds colliderBox = new Bounds();
	
	public Collider[] collidersToTrack = new Collider[0];
	
	void OnDrawGizmosSelected () {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube (transform.position + limit / 2.0F, limit);
    }
    
    void OnEnable () {
		Messenger.AddListener("OnGravityChanged", OnGravityChanged);
	}
	
	void OnDisable(){
		Messenger.RemoveListener("OnGravityChanged", OnGravityChanged);
	}
    
	void Awake () {
       	// Min and Max keep the box valid when limit has negative parts: start (0,0,0) with limit
       	// (0,-3,0) gives min (0,-3,0) and max (0,0,0).
       	Vector3 min = Vector3.Min (transform.position + limit, transform.position);
       	Vector3 max = Vector3.Max (transform.position + limit, transform.position);
       	box.SetMinMax(min, max);
		OnGravityChanged ();
	}
	
	void Update() {
		if(Game.pause || !useUpdate) return;

		Vector3 nextPosition = GetNextFramePosition();
    	if (!box.Contains(nextPosition)) {   
    		OnHammer (nextPosition);
    	}
		else {
			transform.position = nextPosition;
		}

		TraceColliders();
		
		if(! hammered){
			moveDistance += frameVelocity.magnitude;
		}
    }
	
    // Update function
	IEnumerator UpdateCoroutine () {
	    // The loop exits once Game.pause is set and runs again only when OnGravityChanged restarts
	    // it.
	    while (!Game.pause) {
	    	Vector3 nextPosition = GetNextFramePosition();

	    	if (!box.Contains(nextPosition)) {   
	    		OnHammer (nextPosition);
	    	}
	    	else if (IsColliding()){
	    	    OnCollided ();
	    	}
    		else {
    			transform.position = nextPosition;
    		}
    		
    		if(! hammered){
				moveDistance += frameVelocity.magnitude;
			} 
			
			yield return new WaitForFixedUpdate();
		}
	}
		
	public void OnGravityChanged () {
		hammered = false;
	    
	    if(! useUpdate){
			// Started by name so it can be stopped by name; stopping first keeps repeated gravity
			// changes from running two loops.
			StopCoroutine("UpdateCoroutine");
			StartCoroutine("UpdateCoroutine"); 
		} else {
			enabled = true;
		}
	}

	bool IsColliding(){
	    foreach(Collider c in collidersToTrack){
      		if(collider.bounds.Intersects(c.bounds)){
      			return true;	
      		}
	    }
	  
	    return false;
	}

	void TraceColliders(){
	    foreach(Collider c in collidersToTrack){
      		if(collider.bounds.Intersects(c.bounds)){
      			// Sent every frame the overlap lasts, with the distance moved so far.
      			c.gameObject.SendMessage("OnCollided", moveDistance,  SendMessageOptions.DontRequireReceiver); 
      		}
	    }
	}

	Bounds GetWorldBounds (Collider c){
		Vector3 min = c.transform.TransformPoint(c.bounds.min);
		Vector3 max = c.transform.TransformPoint(c.bounds.max);
		
		Bounds temp = new Bounds();
		temp.SetMinMax(min, max);
		return temp;
	}
	
	bool IsInside (Vector3 position, Bounds bounds){
		if(position.x >= bounds.min.x){
			if(position.x <= bounds.max.x){
				if(position.y >= bounds.min.y){
					if(position.y <= bounds.max.y){
						if(position.z >= bounds.min.z){
							if(position.z <= bounds.max.z){
								return true;
							}
						}
					}
				}
			}
		}
		
		return false;
	}
    
	// Get next frame position
	Vector3 GetNextFramePosition () {
		// Gravity is normalized, so only its direction counts: speed 5 at 0.02 s per step moves
		// 0.1 units.
		Vector3 next = transform.position + Physics.gravity.normalized * speed * Time.deltaTime;
		frameVelocity = next - transform.position;
		
		return next;
	}
	
	// If hammered do this
	void OnHammer(Vector3 next){
		// Once hammered, later out-of-box steps do nothing until a gravity change clears the flag.
		if(hammered)return;
		next.x = Mathf.Clamp(next.x, box.min.x, box.max.x);
		next.y = Mathf.Clamp(next.y, box.min.y, box.max.y);
		next.z = Mathf.Clamp(next.z, box.min.z, box.max.z);

		// Listeners hear only a stop after more than one unit of travel; speed 5 at 60 fps covers
		// about 0.083 per frame, so at least 13 frames of motion are needed.
		if(frameVelocity.magnitude > 0.001F && moveDistance > 1.0F){
		  hammerListeners.Send(this);
		}
		
		transform.position = next;
		hammered = true;
		moveDistance = 0;
		StopCoroutine("UpdateCoroutine");
	}
	
		void OnCollided(){
		Debug.Log("collided");
		if(frameVelocity.magnitude > 0.001F && moveDistance > 1.0F){
		  hammerListeners.Send(this);
		}
		
		// Position and coroutine are left as they are, so the loop keeps testing and moves on once
		// the overlap ends.
		hammered = true;
		moveDistance = 0;
	}
	
    void OnCollisionEnter () {
            Debug.Log("collided");
    }
}
