using UnityEngine;

/// <summary>
/// С этим скриптом без полирования работать будет нормально. 
/// Нужно установить смуту выше, чтобы было плавно.
/// </summary>
public class LookAtController : MonoBehaviour {
    public Transform bone;
    public Transform player;
    public float smooth = 1;

    /// <summary>
    /// Turns the bone toward the player on the horizontal plane only.
    /// </summary>
    void Update() {
        if (GUIMainObject.paused) return;

        Vector3 boneposition = bone.position;
        Vector3 playerposition = player.position;
        // Setting the same height keeps the bone from tilting up or down.
        playerposition.y = boneposition.y;
        Quaternion rotate = Quaternion.LookRotation(playerposition - boneposition);
        // A higher smooth turns faster; values that make smooth times deltaTime 1 or more snap at
        // once.
        bone.rotation = Quaternion.Slerp(bone.rotation, rotate, smooth * Time.deltaTime);
    }
}
