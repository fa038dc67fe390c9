using UnityEngine;
using System.Collections;

public class SpawnPoint : MonoBehaviour
{
	/*
	 * start a new game 
	 * on start a player gamobject is needed
	 */
	public bool startPoint = false;
	/*
	 * player needs to be spawned here instead of in a game object factory
	 */
	public bool playerSpawn = false;
	public GameObject spawn = null;
	
	/// <summary>
	/// Every spawn point resets gravity and saves the current scene index, even when it is not a
	/// start point.
	/// </summary>
	void Start()
	{
		Game.ResetGravity();
		
		Game.level = Application.loadedLevel;
		Game.Save();
		
		// Setup player
		if(!startPoint) 
			return;
		
		Fader.FadeIn();
		
		GameObject player = GameObject.Find("Player");
		
		if(player == null) 
		{
			// A new player appears one unit above the point, while an existing player is moved
			// onto the point itself.
			player = Instantiate(spawn, transform.position+Vector3.up, transform.rotation) as GameObject;			
		}
		else
		{
			player.transform.position = transform.position;
			player.transform.rotation = transform.rotation;
		}
			
		if(playerSpawn)
		{
			// Save and lock
			Game.player = player;
			
			player.GetComponent<PlayerInputController>().weaponObject.SendMessage("HideWeaponImmediate");
			player.GetComponent<PlayerInputController>().locked = true;
			
			// Started by name so it can be stopped by name. It unlocks the player after 2 seconds.
			StartCoroutine("ReleasePlayer", 2.0f);
		}
	}
	
	void OnDrawGizmos()
	{
		
		Gizmos.DrawIcon(transform.position, "SpawnPoint.tif");
	}
	
	// coroutine
	IEnumerator ReleasePlayer(float time)
	{
		yield return new WaitForSeconds(time);
		// This unlocks whatever Game.player refers to when the wait ends.
		Game.player.GetComponent<PlayerInputController>().locked = false;
	}
}
