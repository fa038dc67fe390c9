/*
 * Trigger that activates and deactivates the rooms on either side of it. Entering with the
 * collider behind it shows roomNext and leaving behind it hides roomNext. Entering or leaving in
 * front does the same for roomPrevious.
 */
using UnityEngine;

public class RoomVisibilityManager : TriggerableObject
{
	public Transform roomNext;
	public Transform roomPrevious;
		
	private Transform player;

	// Use this for initialization
	void Awake() 
	{
		player = Game.player.transform;
	}
	
	protected override void OnEnter(Collider other)
	{
		if(!IsInfront(other.transform))
		{
			ShowNext(true);
		} else
		{
			ShowPrevious(true);
		}
	}
	
	protected override void OnExit(Collider other)
	{
		if(IsInfront(other.transform))
		{
			ShowPrevious(false);
		} else
		{
			ShowNext(false);
		}
	}
	
	bool IsInfront(Transform t)
	{
		// The collider counts as in front only when its local z is above 0; exactly 0 counts as
		// behind.
		Vector3 position = transform.InverseTransformPoint(t.position);
		return (position.z > 0);
	}
	
	protected virtual void ShowNext(bool show)
	{
		// SetActiveRecursively is called only when the root's active flag differs from the
		// requested state.
		if(roomNext != null && roomNext.gameObject.active != show)
		{
			roomNext.gameObject.SetActiveRecursively(show);
		}
	}
	
	protected virtual void ShowPrevious(bool show)
	{
		if(roomPrevious != null && roomPrevious.gameObject.active != show)
		{
			roomPrevious.gameObject.SetActiveRecursively(show);
		}
	}
}
