/*
 * Each physics step, unless paused, moves the object along gravity at speed, clamped to the box
 * between LimitMin and LimitMax; outside that box the object does not move.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
    public float speed;

    public Transform LimitMin;
    public Transform LimitMax;
    Bounds limits = new Bounds();

    void OnDrawGizmos() {
        if (LimitMin != null && LimitMax != null) {            
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(limits.center, limits.size);            
        }
    }

    #region MonoBehaviour Methods
    void FixedUpdate() {
        if (GUIMainObject.paused) return;

        Vector3 gravity = Physics.gravity;
        // The box is widened by 0.0001 on each side, so a position clamped onto a face still
        // counts as inside on the next step.
        limits.min = LimitMin.position + Vector3.one * -0.0001f;
        limits.max = LimitMax.position + Vector3.one * 0.0001f;
        
        if (limits.Contains(transform.position)) {
            Vector3 pos = transform.position + gravity.normalized * speed * Time.deltaTime;
            pos.x = Mathf.Clamp(pos.x, limits.min.x, limits.max.x);
            pos.y = Mathf.Clamp(pos.y, limits.min.y, limits.max.y);
            pos.z = Mathf.Clamp(pos.z, limits.min.z, limits.max.z);
            transform.position = pos;
        }        
        
    }
    #endregion
}
