/*
 * Hovers an object about floatingOffset from a surface along gravity. Each physics step, unless
 * paused, a ray of that length is cast along gravity; the object moves against gravity when the
 * ray hits and with gravity otherwise.
 */
using UnityEngine;

public class FloatingPlatform : MonoBehaviour {
    public float speed;
    public float floatingOffset = 1;

    #region  MonoBehaviour Methods
    void FixedUpdate() {
        if (GUIMainObject.paused) return;

        Vector3 g = Physics.gravity;
        Debug.DrawRay(transform.position, g.normalized * floatingOffset);
        if (Physics.Raycast(new Ray(transform.position, g.normalized), floatingOffset)) {
            transform.position -= g.normalized * speed * Time.deltaTime;
        }
        else {
            transform.position += g.normalized * speed * Time.deltaTime;
        }
    }
    #endregion
}
