/*
 * Locks or unlocks the level buttons from the saved progress. Start reads Progress unless
 * overrideProgress is set, and SetProgress runs 0.1 seconds later, giving each ButtonCube a
 * material, its locked flag and an Init call.
 */
using UnityEngine;

public class LevelSelectionManager : UnityBehaviour {
    public GameObject buttonPrefab;
    public Transform[] buttons = new Transform[0];
    public Material unlockedMaterial;
    public Material lockedMaterial;
    public int levelCount = 9;
    public int Progress = 1;
    public bool overrideProgress = false;

    void Start() {
        if (!overrideProgress) {
            // The saved value is offset by 2. With no save the default 3 gives Progress 1, and a
            // save of 5 gives 3, which unlocks buttons 0 to 3.
            Progress = PlayerPrefs.GetInt("SavedLevel", 3) - 2;
        }
        Invoke("SetProgress", 0.1f);
    }
    
    void SetProgress() {
        float i = 0;
        // i counts only transforms that have a ButtonCube, so the others take no index.
        foreach (var button in buttons) {
            ButtonCube btn = button.GetComponent<ButtonCube>();
            if (btn != null) {
                if (i > Progress) {
                    btn.renderer.material = lockedMaterial;
                }
                else {
                    btn.renderer.material = unlockedMaterial;
                }
                btn.locked = i > Progress;
                btn.Init();
                log(string.Format("Name:{0} count:{1} status:{2}", btn.name, i, btn.locked));
                i++;
            }            
        }
    }

    void DisableButtons() {
        foreach (Transform button in buttons) {
            ButtonCube btn = button.GetComponent<ButtonCube>();
            if (btn != null) {                
                btn.renderer.material = lockedMaterial;
                btn.locked = true;                
            }
        }
    }

    void BuildLevelSelection() {
    }
}
