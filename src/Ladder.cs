/*
 * Moves a player on and off a ladder when they enter and leave its trigger. If the player enters
 * inside the lower or upper point's collider, they are tweened to that point and then attached
 * through PhysicalWalker.OnLadderEnter; entering anywhere else attaches them at once. Leaving
 * works the same way toward the matching exit point and ends in OnLadderExit. inUse is set by
 * attaching and cleared by detaching, and it decides whether the tweened attach or detach may
 * start.
 */
using UnityEngine;
using System.Collections;

public class Ladder : TriggerableObject {
    public Transform lowerPoint;
    public Transform lowerPointExit;
    public Transform upperPoint;
    public Transform upperPointExit;
    public Collider lower;
    public Collider upper;
    bool inUse = false;

    void Start() {
        // The four points are looked up by name under the root transform, replacing any values set
        // in the inspector.
        lowerPoint = transform.root.FindChild("lowerPoint");
        upperPoint = transform.root.FindChild("upperPoint");
        lowerPointExit = transform.root.FindChild("lowerPointExit");
        upperPointExit = transform.root.FindChild("upperPointExit");

        // The lower and upper colliders are read from the point objects themselves, so those
        // objects need colliders.
        lower = lowerPoint.GetComponent<Collider>();
        upper = upperPoint.GetComponent<Collider>();
    }

    protected override void OnEnter(Collider other) {
        if (lower.bounds.Contains(other.transform.position)) {
            AttachTo(other.transform, lowerPoint);
        }
        else if(upper.bounds.Contains(other.transform.position)) {
            AttachTo(other.transform, upperPoint);
        }
        else {
            Attach(other.transform);
        }
    }

    protected override void OnExit(Collider other) {
        if (lower.bounds.Contains(other.transform.position)) {
            DetachTo(other.transform, lowerPointExit);
        }
        else if (upper.bounds.Contains(other.transform.position)) {
            DetachTo(other.transform, upperPointExit);
        }
        else {
            Detach(other.transform);
        }        
    }
    
    void Attach(Transform player) {
        player.GetComponent<PhysicalWalker>().OnLadderEnter(transform);
        inUse = true;                
    }

    void Detach(Transform player) {
        player.GetComponent<PhysicalWalker>().OnLadderExit();
        inUse = false;
    }

    void AttachTo(Transform player, Transform point) {
        if (!inUse) {
            StartCoroutine(AttachToCoroutine(player, point));
        }
    }

    void DetachTo(Transform player, Transform point) {
        if (inUse) {
            StartCoroutine(DetachToCoroutine(player, point));
        }
    }

    IEnumerator AttachToCoroutine(Transform player, Transform point) {        
        player.SendMessage("PlayerLock", true);
        iTween.MoveTo(player.gameObject, point.position, 0.5f);
        // The player stays locked for the half-second tween and is unlocked just before being
        // attached.
        yield return new WaitForSeconds(0.5f);
        player.SendMessage("PlayerLock", false);
        Attach(player);        
    }

    IEnumerator DetachToCoroutine(Transform player, Transform point) {
        player.SendMessage("PlayerLock", true);
        // Leaving takes one second, twice as long as attaching.
        iTween.MoveTo(player.gameObject, point.position, 1f);
        yield return new WaitForSeconds(1f);
        player.SendMessage("PlayerLock", false);
        Detach(player);        
    }
}
