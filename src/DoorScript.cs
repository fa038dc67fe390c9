using UnityEngine;
using System.Collections;

public class DoorScript : TriggerableObject {
    public enum States { opening, closing, opened, closed }
    protected States currentState = States.closed;
    public string openWith = string.Empty;
    public AudioClip accessSound;
    public AudioClip deniedSound;
    public AudioClip openingSound;
    public AudioClip closingSound;

    private Callback toDoNext = null;

    protected override void OnEnter(Collider other) {
        if (openWith == string.Empty || // no key required
            (openWith != string.Empty && other.GetComponent<PlayerLogic>().HasItem(openWith)) // key presents
            ) {
            PlayOpening();        
        }
        else { // key required not found in inventory
            // The denied sound starts only when the door is silent, so it does not cut off a sound
            // already playing on it.
            if (!Sound.IsPlaying(gameObject))    
                Sound.PlaySound(gameObject, deniedSound);
        }
    }

    protected override void OnExit(Collider other) {
        PlayClosing();
    }

    public void PlayOpening() {
        toDoNext = null;
        if (currentState == States.opening || currentState == States.opened) return;
        if (currentState == States.closing) {
            toDoNext = new Callback(PlayOpening);
        }
        else {
            StartCoroutine("OpeningCoroutine");
        }
        
    }

    public void PlayClosing() {
        toDoNext = null;
        if (currentState == States.closing || currentState == States.closed) return;
        if (currentState == States.opening) {
            toDoNext = new Callback(PlayClosing);
        }
        else {
            StartCoroutine("ClosingCoroutine");         
        }
        
    }
    
    IEnumerator OpeningCoroutine() {
        currentState = States.opening;
        if (openWith != string.Empty) {
            Sound.PlaySound(gameObject, accessSound);
            yield return new WaitForSeconds(accessSound.length);            
        }
        Sound.PlaySound(gameObject, openingSound);
        Animator.Play(gameObject, "open");
        yield return new WaitForSeconds(animation.clip.length);
        currentState = States.opened;
        yield return null;
        // The queued call sees the settled state, so a PlayClosing queued during opening now finds
        // the door opened and starts closing.
        if (toDoNext != null) toDoNext();
    }

    IEnumerator ClosingCoroutine() {
        currentState = States.closing;
        Sound.PlaySound(gameObject, closingSound);
        Animator.Play(gameObject, "close");
        yield return new WaitForSeconds(animation.clip.length);
        currentState = States.closed;
        yield return null;
        if (toDoNext != null) toDoNext();
    }

}
