/*
 * Empty component; its Start and Update methods do nothing.
 */
using UnityEngine;

public class CircuitLineController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
    
}
