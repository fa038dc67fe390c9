/*
 * Deactivates its GameObject HideOn seconds after it is enabled; ResetTimer restarts the
 * countdown, which keeps the object shown longer.
 */
using UnityEngine;

public class HideOnTime : MonoBehaviour {
    
    private bool isOn;
    private float timeLeft;
    public float HideOn = 1.0F;
    
	void OnEnable () {
		isOn = true;
		timeLeft = HideOn;
	}
	
	public void ResetTimer(){
		timeLeft= HideOn;
	}
    
	void Update () {
		if(isOn){
			if(timeLeft > 0){
			   timeLeft -= Time.deltaTime;
			} 
			if(timeLeft <= 0){
			    gameObject.active = false;
			}
		}
	}
}
