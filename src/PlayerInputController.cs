using UnityEngine;

public class PlayerInputController : MonoBehaviour
{
    private bool _locked = false;
    public bool locked {
        get {
            return _locked;
        }
        set {
            _locked = value;
            // Camera control stays enabled only while unlocked; the motor's input is cleared as if
            // nothing were held, so the walker stops instead of keeping the last input.
            cameraControl.enabled = !locked;
            motor.inputVelocity = Vector3.zero;
            motor.inputJump = false;
            motor.inputRun = false;
            if (!crouchToggle) motor.inputCrouch = false;
        }
    }
    public bool crouchToggle = false;

    PhysicalWalker motor;
    public MonoBehaviour cameraControl;
    public GameObject weaponObject;

    void Awake()
    {
        motor = GetComponent<PhysicalWalker>();

        // get the camera control
        cameraControl = transform.FindChild("Main Camera").GetComponent<MonoBehaviour>();
    }

    void Update()
    {

        // While locked or paused, input is not read at all, so motor.inputVelocity keeps whatever
        // was last written.
        if (_locked || Game.pause)
        {
            return;
        }
        // Get the input vector from kayboard or analog stick
        Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // Skipping a zero vector avoids dividing by a zero length.
        if (directionVector != Vector3.zero) {
            // Get the length of the directon vector and then normalize it
            // Dividing by the length is cheaper than normalizing when we already have the length anyway
            float directionLength = directionVector.magnitude;
            directionVector = directionVector / directionLength;

            // Make sure the length is no bigger than 1
            directionLength = Mathf.Min(1, directionLength);

            // Make the input vector more sensitive towards the extremes and less sensitive in the middle
            // This makes it easier to control slow speeds when using analog sticks
            directionLength = directionLength * directionLength;

            // Multiply the normalized direction vector by the modified length
            directionVector = directionVector * directionLength;
        }

        // Apply the direction to the motor
        motor.inputVelocity = directionVector;

        motor.inputJump = Input.GetButton("Jump");
        motor.inputRun = Input.GetButton("Run");

        if (!crouchToggle)
        {
           motor.inputCrouch = Input.GetButton("Crouch");
        }
        else
        {
            // In toggle mode the crouch flips once per release, so holding the button does nothing
            // until it is let go.
            if (Input.GetButtonUp("Crouch"))
            {
                motor.inputCrouch = !motor.inputCrouch;
            }
        }

        if (Input.GetButtonDown("Fire1"))
        {
            weaponObject.SendMessage("FirePrimaryStart");
        }
        if (Input.GetButtonUp("Fire1"))
        {
            weaponObject.SendMessage("FirePrimaryEnd");
        }

        if (Input.GetButtonDown("Fire2"))
        {
            weaponObject.SendMessage("FireSecondaryStart");
        }
        if (Input.GetButtonUp("Fire2"))
        {
            weaponObject.SendMessage("FireSecondaryEnd");
        }
    }

    public void PlayerLock(bool dolock)
    {
        PlayerLock(dolock, false);
    }

    public void PlayerLock(bool doLock, bool hideWeapon)
    {
        locked = doLock;
        if (hideWeapon)
        {
            // Hide is only called when locking is requested with hideWeapon set; unlocking never
            // shows the weapon again.
            weaponObject.GetComponent<Weapon>().Hide();
        }
    }
}
