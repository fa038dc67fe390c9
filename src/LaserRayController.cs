/*
 * Draws a laser from muzzle LineRenderers toward whatever ShotHandler.Hit reports along the main
 * transform's forward axis. CreateRay adds and configures the component, which then disables
 * itself. Enabling it shows the lines and muzzle children, and disabling hides them. Each enabled
 * frame recasts, places the beam end and an optional hit marker, and stores the hit plus a ray
 * from the hit point along its normal for callers.
 */
using UnityEngine;

public class LaserRayController : MonoBehaviour {

	public float distanceMax = 25.0F;
	RaycastHit hit = default(RaycastHit);
	
	Ray point =  default(Ray);
	
	public Transform[] rays;
	public Transform raycastTransform;
	public Transform hitTransform;
	
	public float distanceMin;
	
	LineRenderer[] rayLines;
	
	bool initiated;
	
	void Init (){
		// initiated is set before enabled = false so that the resulting OnDisable hides the lines.
		initiated = true;
		enabled = false;
	}

	void OnEnable () {
		// The guard skips the OnEnable that AddComponent raises before Init has set rays and
		// raycastTransform.
		if(initiated){
			hit = ShotHandler.Hit(new Ray(raycastTransform.position, raycastTransform.forward));
			Show (true);
		}
	}
	
	void OnDisable () {
		if(initiated){
			Show (false);
		}
	}
	
	void Update () {
		hit = ShotHandler.Hit(new Ray(raycastTransform.position, raycastTransform.forward));
		
		// A hit closer than distanceMin is drawn to distanceMin from the origin.
		if(hit.distance < distanceMin){
			SetEndPoint(raycastTransform.position + raycastTransform.forward * distanceMin);
		} else if (hit.distance > distanceMax){
			// With distanceMax 25, a hit 40 units away is drawn only 25 units out along forward.
			SetEndPoint(raycastTransform.position + raycastTransform.forward * distanceMax);
		} else {
			SetEndPoint(hit.point);
		}

		if(hitTransform != null){
			hitTransform.position = hit.point;
			hitTransform.forward = hit.normal;
		}
		
		point.origin = hit.point;
		point.direction = hit.normal;
	}
	
	void Show (bool show){
		foreach(Transform t in rays){
			t.GetComponent<LineRenderer>().enabled = show;
		
			// A muzzle may have no child, one, or two; each is reached only when it exists.
			if(t.GetChildCount() > 0 ){
				if(t.GetChild(0) != null){
				    t.GetChild(0).gameObject.active = show;
				}
				if(t.GetChildCount() > 1 && t.GetChild(1) != null){
				    t.GetChild(1).gameObject.active = show;
				}
		    }
		}
	}

	public static LaserRayController CreateRay (Transform[] muzzles, Transform main, float time){
		LaserRayController laser;
		laser = main.gameObject.AddComponent< LaserRayController >();
		laser.rays = new Transform[muzzles.Length];
		for(int i = 0; i < muzzles.Length; i ++){
		    laser.rays[i] = muzzles[i];
		}
		
		laser.raycastTransform = main;
		laser.Init();
		
		return laser;
	}

	public Ray GetHitPoint (){
		return point;
	}

	public RaycastHit GetRaycast (){
		return hit;
	}

	public void SetEndPoint( Vector3 position ) {
		foreach(Transform t in rays){
			LineRenderer renderer = t.GetComponent<LineRenderer>();
			
			// In local space the line starts at the muzzle origin, so only the end point is
			// converted into the muzzle's space; in world space both ends are world positions.
			if(! renderer.useWorldSpace){
				renderer.SetPosition(0, Vector3.zero);
				renderer.SetPosition(1, t.InverseTransformPoint(position));
			}
			else {
				renderer.SetPosition(0, t.position);
				renderer.SetPosition(1, position);
			}
			
			// Child 0 is kept at the muzzle and child 1 at the beam end.
			if(t.GetChildCount() > 0){
			  	if(t.GetChild(0) != null)
			  		t.GetChild(0).position = t.position;
			  	if(t.GetChildCount() > 1 && t.GetChild(1) != null)
			  		t.GetChild(1).position = position;
		  	}
		}
  	}
  	
	public void Hit(){
		ShotHandler.HandleHit (hit);
	}
}
