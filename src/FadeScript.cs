/*
 * Fades the object's colour with iTween, toward colorFinish to fade in or colorStart to fade out,
 * stopping any tween already running on it. After the given time it calls every listener in
 * fadeins or fadeouts. FadeIn and FadeOut stop all coroutines first, so an interrupted fade never
 * calls its listeners. ToStart and ToFinish set the GUITexture colour at once, without a tween.
 */
using UnityEngine;
using System.Collections;

public class FadeScript : MonoBehaviour {    
    public Color colorStart = Color.grey;
    public Color colorFinish = Color.grey;
    public Listener[] fadeins = new Listener[0];
    public Listener[] fadeouts = new Listener[0];

    public IEnumerator DoFadeIn(float time) {
        if (iTween.Count(gameObject) != 0) {
            iTween.Stop(gameObject);
        }
        iTween.ColorTo(gameObject, colorFinish, time);
        yield return new WaitForSeconds(time);
        foreach (Listener l in fadeins) 
            l.Call();
    }

    public IEnumerator DoFadeOut(float time) {
        if (iTween.Count(gameObject) != 0) {
            iTween.Stop(gameObject);
        }
        iTween.ColorTo(gameObject, colorStart, time);
        yield return new WaitForSeconds(time);
        foreach (Listener l in fadeouts)
            l.Call();
    }
    
    public void FadeIn(float time) {
        StopAllCoroutines();
        StartCoroutine("DoFadeIn", time);
    }

    public void FadeOut(float time) {
        StopAllCoroutines();
        StartCoroutine("DoFadeOut", time);
    }

    public void ToStart() {
        gameObject.guiTexture.color = colorStart;
    }

    public void ToFinish() {
        gameObject.guiTexture.color = colorFinish;
    }

}
