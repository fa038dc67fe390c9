/*
 * Logs every string sent on the Messenger event "SimpleEvent", subscribing only while the
 * component is enabled.
 */
using UnityEngine;

public class GameListener : MonoBehaviour {


	void OnEnable(){
		Messenger<string>.AddListener("SimpleEvent", OnEvent);
	}
	
	void OnDisable(){
		Messenger<string>.RemoveListener("SimpleEvent", OnEvent);
	}
	
	void OnEvent(string eventName){
        Debug.Log("Game Listener: " + eventName);
	}	
}
