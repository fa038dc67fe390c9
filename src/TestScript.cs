/*
 * Pauses every object found by the IPausable interface name, then unpauses the one on a newly
 * created SomeNewClass object.
 */
using UnityEngine;

public class TestScript : UnityBehaviour 
{
	void Start() 
	{
		GameObject obj = new GameObject("Object", typeof(SomeNewClass));
		
		Object[] all = FindObjectsOfInterface("IPausable");
		
		foreach(IPausable p in all)
		{
			p.Pause(true);	
		}
		
		obj.GetComponent<SomeNewClass>().GetInterfaceElement<IPausable>().Pause(false);
	}
	
}
