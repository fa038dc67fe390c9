/*
 * Moves the object with linear iTween moves from its starting position to that position plus
 * moveToPoint and back. It waits waitFor seconds at each end and starts over while loop is set.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : MonoBehaviour {
    public bool isMoving = false;
    public Vector3 moveToPoint = Vector3.zero;
    public float speed = 1;
    public float waitFor = 1;
    public bool loop = true;

    #region Variables
    Vector3 startPosition = Vector3.zero;
    Vector3 endPosition = Vector3.zero;
    #endregion

    #region MonoBehaviour Methods
    void Awake() {
        startPosition = transform.position;
        endPosition = startPosition + moveToPoint;
    }

    void OnEnable() {
        // The coroutine is started by name so OnDisable can stop it by name.
        StartCoroutine("MoveCoroutine");
    }

    void OnDisable() {
        StopCoroutine("MoveCoroutine");
    }
    #endregion

    void DoLoop() {
        if (loop) StartCoroutine("MoveCoroutine");
    }

    IEnumerator MoveCoroutine() {
        // Each leg takes distance over speed: 6 units at speed 2 last 3 seconds, and the wait
        // after it lasts 3 plus waitFor.
        float time = Vector3.Distance(endPosition, startPosition) / speed;
        iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "time", time, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(time + waitFor);
        iTween.MoveTo(gameObject, iTween.Hash("position", startPosition, "time", time, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(time + waitFor);
        DoLoop();
    }
}
