/*
 * Empty component; its Start and Update methods do nothing.
 */
using UnityEngine;

public class DynamicObject : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
