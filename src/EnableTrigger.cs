/*
 * Lets IEnable callers switch this behaviour on or off, sending the matching sender first and
 * setting enabled after.
 */
using UnityEngine;

public class EnableTrigger : MonoBehaviour, IEnable {
	public Sender	onEnable		= new Sender ();
	public Sender	onDisable		= new Sender ();

	public void Enable () {
		onEnable.Send (this);
		enabled	= true;
	}
	
	public void Disable () {
		onDisable.Send (this);
		enabled	= false;
	}
}
