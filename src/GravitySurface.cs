/*
 * Lets the player redirect gravity by hitting a surface. Each enabled surface is kept in the
 * static surfaces array. A hit sets gravity against the hit normal and takes the part of this
 * object's name from its first underscore as the active suffix. It then switches on every
 * registered surface whose name ends with that suffix, switches the rest off and raises
 * OnGravityChanged. ResetGravity does the same with the default gravity and the suffix _down.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
public class GravitySurface : MonoBehaviour {
    public static GravitySurface[] surfaces = new GravitySurface[0];

    private static string suffix = string.Empty;
    public GameObject glowProjector;
    public GameObject lightSource;
    public Material defaultMaterial;
    public Material glowMaterial;
    public bool useMaterials = true;
    
    [SerializeField] bool isOn = false;

    void Start() {
        Switch(isOn);
    }

    void OnEnable() {
        ArrayOps.Add(ref surfaces, this);
    }
    
    void OnDisable() {
        ArrayOps.Remove(ref surfaces, this);
    } 

    #region Methods
    public void OnHit(HitInfo hit) {        
        // The normal points out of the surface, so gravity pulls toward it: a normal of (0,1,0)
        // gives (0,-9.8,0).
        Physics.gravity = -hit.normal * 9.8f;
        // For a surface named Wall_left the suffix is _left.
        suffix = name.Substring(name.IndexOf('_'));
        ProcessSurfaces();
        Messenger.Invoke("OnGravityChanged");
    } 
        
    public void Switch(bool enable) {
        if (enable) {            
            if (useMaterials) renderer.material = glowMaterial;
            if (glowProjector != null) glowProjector.active = true;
            if (lightSource != null) lightSource.active = true;
            isOn = true;
        }
        else {            
            if (useMaterials) renderer.material = defaultMaterial;
            if (glowProjector != null) glowProjector.active = false;
            if (lightSource != null) lightSource.active = false;
            isOn = false;            
        }
    }        
    
    static void ProcessSurfaces() {
        if (surfaces != null && surfaces.Length > 0) {
            foreach (GravitySurface surface in surfaces) {
                if (surface != null)
                    surface.Switch(surface.name.EndsWith(suffix));
            }
        }
    }
    
    public static void ResetGravity() {
        Physics.gravity = Gravity.defaultGravity;
        suffix = "_down";
        ProcessSurfaces();
        Messenger.Invoke("OnGravityChanged");
    }
    
    #endregion
}
