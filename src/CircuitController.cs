using UnityEngine;

/// <summary>
/// Hubs must be switched in array order; when the last hub changes, the state goes out to connectTo
/// as Enable.
/// </summary>
public class CircuitController : MonoBehaviour {
    public CircuitHubController[] hubs = new CircuitHubController[0];
    public Transform connectTo;
    public AudioClip soundEnable;
    public AudioClip soundDisable;
    public AudioClip soundConnect;
    [HideInInspector] public bool connected = false;
    
    void Awake() {
        foreach (var hub in hubs) {
            hub.controller = this;            
        }
        // Sends the starting state so the target begins off, since connected starts false.
        connectTo.SendMessage("Enable", connected, SendMessageOptions.DontRequireReceiver);
    }

    public void OnHub(CircuitHubController hub) {        
        int numberPrev = GetHubNumber(hub) - 1;
        int numberNext = GetHubNumber(hub) + 1;

        // The first hub can toggle only while the second (if any) is off, the last only while the one
        // before it is on, and a middle hub only while the one before is on and the next is off.
        if ((numberPrev < 0 && (numberNext >= hubs.Length || !hubs[numberNext].isOn)) ||
            (numberNext >= hubs.Length && hubs[numberPrev].isOn) ||
            (numberPrev >= 0 &&         hubs[numberPrev].isOn && !hubs[numberNext].isOn)
            ) {
            // Only the last hub sets connected, and it gets the opposite of the hub's state before
            // the toggle, that is, the new state.
            if (numberNext >= hubs.Length) {
                connected = !hub.isOn;
                connectTo.SendMessage("Enable", connected, SendMessageOptions.DontRequireReceiver);

                Sound.PlaySound(connectTo.gameObject, soundConnect);

            }
            if (!hub.isOn) {
                Sound.PlaySound(hub.gameObject, soundEnable);
                hub.Enable(true);
            }
            else {
                Sound.PlaySound(hub.gameObject, soundDisable);
                hub.Enable(false);
            }
        }


    }

    int GetHubNumber(CircuitHubController hub) {
        return ArrayOps.IndexOf(hubs, hub);        
    }

}
