/*
 * Keeps the player's health, damage flash, death and inventory. A hit subtracts its damage from
 * health and replays a red flash on the Damage GUITexture. At zero or below, Die runs once: it
 * fades the music out, hides the weapon, locks input, plays deathClip and calls Game.GameOver.
 * Items are stored by name in an Inventory, and DoorScript checks for a key through HasItem.
 */
using UnityEngine;
using System.Collections;

public class PlayerLogic : MonoBehaviour {
    public GameObject damageTexture;
    public AudioClip deathClip;
    
    [SerializeField]
    public int healthMax = 100;
    Inventory inventory = new Inventory();
    int health = 100;
    bool isDying = false;
    
    #region MonoBehaviour Methods
    void Start() {
        // Start replaces any inspector value with the object named Damage and makes it a fully
        // transparent red.
        damageTexture = GameObject.Find("Damage");
        if (damageTexture != null) {
            damageTexture.guiTexture.color = new Color(1, 0.3f, 0.3f, 0);
        }
    }

    #endregion
    
    #region Event Methods
    void OnWeaponPickup() {
        Weapon weapon = FindObjectOfType(typeof(Weapon)) as Weapon;
        weapon.Show();
    }
    void OnHealthPickup() {
        health += 50;
        // Health is capped at healthMax: 80 plus 50 gives 100 with the default maximum.
        health = Mathf.Clamp(health, 0, healthMax);
    }
    
    #endregion

    #region Damage methods        
    IEnumerator Damage() {
        // The flash fades to half-opaque red in 0.25 seconds, then back to transparent in 0.75.
        Fader.FadeTo(damageTexture, new Color(0.8f, 0, 0, 0.5f), 0.25f);
        yield return new WaitForSeconds(0.25f);
        Fader.FadeTo(damageTexture, new Color(1, 0.3f, 0.3f, 0), 0.75f);
        yield return null;
    }

    public void OnHit(HitInfo damage) {        
        // Stopping first makes each hit restart the flash instead of running two flashes at once.
        StopCoroutine("Damage");
        StartCoroutine("Damage");
        // Damage is truncated to an int, so 12.7 takes 12.
        health -= (int)damage.damage;
        if (health <= 0) {
            Die();
        }
    }
    #endregion

    #region Dying
    IEnumerator Dying() {
        Sound.FadeMusicOut();
        gameObject.GetComponent<PlayerInputController>().weaponObject.SendMessage("Hide");
        gameObject.GetComponent<PlayerInputController>().locked = true;
        Sound.PlaySound(Game.Hash(
            "target", gameObject,
            "skip", true,
            "clip", deathClip,
            "volume", 1.0f
            ));

        Game.GameOver();
        yield return null;
    }
    void Die() {
        if (!isDying) {
            isDying = true;
            Sound.FadeMusicOut();
            gameObject.GetComponent<PlayerInputController>().weaponObject.SendMessage("Hide");
            gameObject.GetComponent<PlayerInputController>().locked = true;
            Sound.PlaySound(Game.Hash(
                "target", gameObject,
                "skip", true,
                "clip", deathClip,
                "volume", 1.0f
                ));

            Game.GameOver();        
        }
    }
    #endregion

    #region Inventory methods
    public void AddItem(string name) {
        inventory.Add(new Item(name, "default"));
    }

    public void AddItem(string name, string type) {
        inventory.Add(new Item(name, type));
    }
    
    public void RemoveItem(string name) {
        inventory.Remove(name);
    }

    public bool HasItem(string name) {
        if (inventory.Contains(name)) return true;
        return false;
    }
    
    #endregion
}
