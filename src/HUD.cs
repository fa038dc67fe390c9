/*
 * Keeps the crosshair over the point the gun's last raycast hit.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	// HUD 
	public Font labelFont;
	public GUIStyle labelStyle;
	public Rect labelRect;
	public string labelText = "100";
	
	// Used for cursor 
	public GUITexture crosshair;
	public GravityGun gun;
	
	void Update () {
		Vector3 position = gun.hitInfo.point;
		
		position = Camera.main.WorldToScreenPoint (position);
		
		// Pixel coordinates become 0 to 1; for example, x 960 on a 1920-wide screen gives 0.5.
		position.x = position.x / Screen.width;
		position.y = position.y / Screen.height;
		position.z = 1.0F;
		
		crosshair.transform.position = position;
	}
}
