/*
 * Shows a hub's on or off state. Enable sets isOn, swaps the renderer's material and copies that
 * material's _Power float onto each line segment's material, and Awake applies the inspector value
 * of isOn once. A hit is handed to the CircuitController that set itself as controller, and that
 * controller decides whether the hub toggles.
 */
using UnityEngine;
using System.Collections;

public class CircuitHubController : MonoBehaviour {
    public CircuitController controller;
    public Material materialOff;
    public Material materialOn;
    public bool isOn = false;
    public Transform[] lineSegments = new Transform[0];

    void Awake() {
        Enable(isOn);
    }

    public void Enable(bool enable) {
        isOn = enable;
        
        if (enable) {
            renderer.material = materialOn;
        }
        else {
            renderer.material = materialOff;
        }
        
        foreach (var item in lineSegments) {
            item.renderer.material.SetFloat("_Power", renderer.material.GetFloat("_Power"));
        }
        
    }

    IEnumerator EnableCoroutine(bool enable) {
        if (enable) {
            renderer.material = materialOn;
        }
        else {
            renderer.material = materialOff;
        }
        
        foreach (var item in lineSegments) {
            item.renderer.material.SetFloat("_Power", renderer.material.GetFloat("_Power"));
        }
        yield return new WaitForSeconds(1);
        isOn = true;
    }

    void OnHit(HitInfo hit) {        
        controller.OnHub(this);
    }
    
}
