/*
 * Linked teleporter trigger. Something entering while this pad and its TeleportTo target are both
 * on, and this pad is not busy, starts a coroutine. The coroutine fades to the effect color, moves
 * the entrant in front of the target pad, then fades back, playing a sound at each step.
 */
using UnityEngine;
using System.Collections;

public class Teleport : TriggerableObject {
	public Color teleportEffectColor = Color.white;
	
	public Teleport TeleportTo;

	public ParticleSystem effect;
	public Material materialOff;
	public Material materialOn;
	
	
	public AudioClip soundStart;
	public AudioClip soundEnd;
	public AudioClip soundProcess;
	
	public bool isOn;
	
	bool busy = false;
	
	protected override void OnEnter (Collider other){
		if(TeleportTo != null && !busy && isOn && TeleportTo.isOn){
	  		StartCoroutine("TeleportCoroutine", other.transform);
		} 
	}
	
	protected override void OnExit (Collider other){
		busy = false;
	}

	// Use this for initialization
	void Start () {
		if(isOn){
			renderer.material = materialOn;
			effect.Play();
		} else {
			renderer.material = materialOff;
			effect.Stop();
			effect.Clear();
		}
	}
	
	void TeleportPlayer (Transform player){
	  // The busy flag is set on the receiving pad, so its own OnEnter ignores the arrival until
	  // the entrant leaves and OnExit clears it.
	  busy = true;
	  player.position = transform.position + transform.forward;
	}
	
	void Enable (bool enable){
		isOn = enable;
		
		if(isOn){
			renderer.material = materialOn;
			effect.Play();
		} else {
			renderer.material = materialOff;
			effect.Stop();
		}
	}

	IEnumerator TeleportCoroutine (Transform player){
			Sound.PlaySound(this.gameObject, soundStart);
			// The fade lasts 0.5 s, matching the wait before the move.
			Fader.FadeFromTo(new Color(0.5F, 0.5F, 0.5F, 0.0F), teleportEffectColor, 0.5F);
						
			yield return new WaitForSeconds (0.5F);
  			TeleportTo.TeleportPlayer (player);
  			Sound.PlaySound(player.gameObject, soundProcess);
			
			yield return new WaitForSeconds (0.1F);
			Fader.FadeFromTo(teleportEffectColor, new Color(0.5F, 0.5F, 0.5F, 0.0F), 0.5F);

			Sound.PlaySound(TeleportTo.gameObject, TeleportTo.soundEnd);
	}
}
