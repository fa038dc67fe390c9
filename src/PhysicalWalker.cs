using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhysicalWalker : UnityBehaviour
{
    #region WalkerClasses

    [System.Serializable]
    public class WalkerMovement
    {
        [System.NonSerialized]
        public float temp;
        public float walkedDistance;
        [System.NonSerialized]
        public float runProcessValue;
        public float currentStepLength;

        [System.NonSerialized]
        public bool isRunning;
        [System.NonSerialized]
        public Vector3 velocity = Vector3.zero;
        public Vector3 frameVelocity = Vector3.zero;
        [System.NonSerialized]
        public Vector3 currentPosition = Vector3.zero;
        [System.NonSerialized]
        public Vector3 lastPosition = Vector3.zero;
        [System.NonSerialized]
        public Vector3 hitPoint = Vector3.zero;
        [System.NonSerialized]
        public Vector3 lastHitPoint = new Vector3(Mathf.Infinity, 0, 0);
        
        private Collision collision;

        public float forwardWalkSpeed = 1.00f;
        public float backwardWalkSpeed = 1.00f;
        public float sideWalkSpeed = 1.00f;

        public float runScale = 2.00f;
        public float walkScale = 1.00f;
        public float crouchScale = 0.50f;

        public float movementModifier = 1.00f;

        public float lookDecrease = 0.5f;

        public float runAcceleration = 0.50f;
        public float crouchAcceleration = 0.90f;

        public float forwardStepLength = 1.00f;
        public float backwardStepLength = 1.00f;
        public float sideStepLength = 1.00f;

        public AnimationCurve slopeSpeedMultiplier = new AnimationCurve
            (
                new Keyframe(-90, 1),
                new Keyframe(0, 1),
                new Keyframe(90, 0)
            );

        public float maxGroundAcceleration = 30.0f;
        public float maxAirAcceleration = 20.0f;

        public float maxFallSpeed = 20.0f;

    }

    [System.Serializable]
    public class WalkerRotation
    {
        public float alignSpeed = 1.00f;
        public float alignMultiplier = 1.00f;
        public float alignSpeedMin = 1f;
        public float alignSpeedMax = 1f;
    }

    [System.Serializable]
    public class WalkerJumping
    {
        public bool enabled = true;
        public bool isLanding = false;
        public bool jumping = false;
        public bool holdingJump = false;

        public float jumpForce = 1.00f;
        public float extraJumpForce = 1.00f;

        public float landingVelocityScale = 10.0f;
        public float landingTime = 1.00f;
        public float lastButtonDownTime;
        public float lastStartTime;

        public float baseHeight = 1.0f;
        public float extraHeight = 4.1f;
        public Vector3 jumpDir = Vector3.zero;

        public float steepPerpAmount = 1.00f;
        public float perpAmount = 1.00f;
    }

    [System.Serializable]
    public class WalkerMovingPlatform
    {
        public bool enabled = true;

        public MovementTransferOnJump movementTransfer = MovementTransferOnJump.PermaTransfer;

        [System.NonSerialized]
        public Transform hitPlatform;
        [System.NonSerialized]
        public Transform activePlatform;
        [System.NonSerialized]
        public Vector3 activeLocalPoint;
        [System.NonSerialized]
        public Vector3 activeGlobalPoint;
        [System.NonSerialized]
        public Quaternion activeLocalRotation;
        [System.NonSerialized]
        public Quaternion activeGlobalRotation;
        [System.NonSerialized]
        public Matrix4x4 lastMatrix;
        [System.NonSerialized]
        public Vector3 platformVelocity;
        [System.NonSerialized]
        public bool newPlatform;
    }

    [System.Serializable]
    public class WalkerCrouching
    {
        public bool crouchProcess = false;
        public bool isCrouching = false;
        public bool canStandUp = true;

        [System.NonSerialized]
        public float temp;

        public float crouchProcessValue = 1.00f;

        public float toCrouchSpeed = 1.00f;

        public float crouchHeight = 1.2f;
        public float defaultHeight = 2.00f;

        public float crouchCameraHeight = 0.25f;
        public float defaultCameraHeight = 0.65f;
    }

    [System.Serializable]
    public class WalkerHeadBob
    {
        [System.NonSerialized]
        public bool readyToStep = false;
        [System.NonSerialized]
        public Vector3 defaultPosition = Vector3.zero;
        [System.NonSerialized]
        public Vector3 lastPosition = Vector3.zero;

        public float bobSpeed = 1.00f;
        public float bobVertical = 1.00f;
        public float bobHorizontal = 1.00f;
    }

    [System.Serializable]
    public class WalkerSliding
    {
        public bool enabled = true;

        public float slidingSpeed = 15.0f;
        public float sidewaysControl = 1.0f;
        public float speedControl = 0.4f;
    }

    [System.Serializable]
    public class WalkerLadder
    {
        public bool enabled = true;
        public bool isOnLadder = false;
        public float ladderSpeed = 1.0f;
        public Transform ladder;
    }

    #endregion


    public bool inputJump = false;
    public bool inputCrouch = false;
    public bool inputRun = false;

#if !UNITY_FLASH
    const float WALLANGLE = 0.20f;
#else
    float WALLANGLE = 0.20f;
#endif


    //Camera transform
    CapsuleCollider capsule;
    public Transform cameraObject;
    int maxContacts = 0;

    // Can the character be controlled?
    public bool canControl = true;

    public WalkerMovement movementControl = new WalkerMovement();
    public WalkerRotation rotationControl = new WalkerRotation();
    public WalkerJumping jumpingControl = new WalkerJumping();
    public WalkerMovingPlatform platformControl = new WalkerMovingPlatform();
    public WalkerCrouching crouchingControl = new WalkerCrouching();
    public WalkerHeadBob bobbingControl = new WalkerHeadBob();
    public WalkerSliding slidingControl = new WalkerSliding();
    public WalkerLadder ladderControl = new WalkerLadder();

    // Recalculated movement direction, is affected by input
    public Vector3 inputVelocity = Vector3.zero;
    public Vector3 groundHit = Vector3.zero;
    public Vector3 groundNormal = Vector3.zero;
    public Vector3 lastGroundNormal = Vector3.zero;

    // Current gravity vector
    public Vector3 gravityVector = Vector3.down;
    public float gravityValue = 9.8f;

    [SerializeField]
    private bool grounded = true;
    public bool isGrounded { get { return grounded; } }
    public bool isStanding { get { return inputVelocity.magnitude < 0.1f; } }
    public bool isJumping { get { return jumpingControl.jumping; } }
    public bool isLanding { get { return jumpingControl.isLanding; } }

    // Max angle in degrees that the player can stand on
    public float slopeMaximum = 10.0f;

    [SerializeField]
    Vector3 wallnormal = Vector3.zero;

    #region Properties

    //steep maths
    private bool IsSliding
    {
        get { return grounded && slidingControl.enabled && TooSteep(); }
    }

    //runner maths
    public bool canRun
    {
        get { return grounded && !crouchingControl.isCrouching; }
    }

    public bool canCrouch
    {
        get { return grounded && !movementControl.isRunning; }
    }

    public Vector3 forward
    {
        get 
        { 
            return  SubstractVectorValue(cameraObject.forward, 
                    transform.up).normalized; 
        }
    }

    public Vector3 right
    {
        get { return cameraObject.right; }
    }

    #endregion Properties

    public enum MovementTransferOnJump
    {
        None, // The jump is not affected by velocity of floor at all.
        InitTransfer, // Jump gets inital velocity of floor.
        PermaTransfer, // Jump gets inital velocity of floor and keeps adding it to the e end velocity.
        PermaLocked, // Jump is childed to the floor and cannot move except with the floor.
    }
    public bool CanStandUp()
    {
        if (Physics.Raycast(new Ray(transform.position + new Vector3(0.40f, 0, 0), transform.up), 1.00f))
        {
            return false;
        }
        if (Physics.Raycast(new Ray(transform.position + new Vector3(-0.40f, 0, 0), transform.up), 1.00f))
        {
            return false;
        }
        if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 0, 0.40f), transform.up), 1.00f))
        {
            return false;
        }
        if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 0, -0.40f), transform.up), 1.00f))
        {
            return false;
        }
        return true;
    }

    #region UnityFunctions

    void Awake()
    {
        rigidbody.freezeRotation = true;
        capsule = gameObject.GetComponent<CapsuleCollider>();
        cameraObject = transform.FindChild("Main Camera");
        bobbingControl.defaultPosition = cameraObject.localPosition;
        movementControl.currentStepLength = 0f;
    }

    void OnEnable()
    {
        Messenger.AddListener("OnGravityChanged", OnGravityChanged);
        Messenger<Vector3>.AddListener("OnGravityChanged", OnGravityChanged);
        OnGravityChanged();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("OnGravityChanged", OnGravityChanged);
        Messenger<Vector3>.RemoveListener("OnGravityChanged", OnGravityChanged);
    }

    void OnCollisionEnter(Collision collision)
    {
        TrackGrounded2(collision);
        IsAgainsWall(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        TrackGrounded2(collision);
        IsAgainsWall(collision);

        if (ladderControl.isOnLadder)
        {
            grounded = false;
        }
    }

    void OnCollisionExit()
    {
        grounded = false;
    }

    void TrackGrounded(Collision collision)
    {
        maxContacts = Mathf.Max(collision.contacts.Length, maxContacts);
        foreach (ContactPoint contact in collision.contacts)
        {
            Vector3 flatVelocity = gravityVector;
            if (Vector3.Angle(contact.normal, -flatVelocity) < slopeMaximum)
            {
                if (!grounded)
                {
                    Vector3 projVect = Vector3.Scale(flatVelocity.normalized, movementControl.velocity);

                    if (projVect.magnitude > 0.05f)
                    {
                        SendMessage("OnLand");
                        StopCoroutine("LandingCoroutine");
                        StartCoroutine("LandingCoroutine", projVect.magnitude);
                    }
                }

                if (collision.transform != null && collision.transform.localScale == Vector3.one)
                {
                    transform.parent = collision.transform;
                }
                else
                {
                    transform.parent = null;
                }

                rotationControl.alignSpeed = rotationControl.alignSpeedMax;
                grounded = true;
            }
        }
    }

    void TrackGrounded2(Collision collision)
    {
        float maxAngle = 180.0f;
        foreach (ContactPoint contact in collision.contacts)
        {
            float angle = Vector3.Angle(contact.normal, -Physics.gravity);
            if (angle < slopeMaximum && angle < maxAngle)
            {
                if (!grounded)
                {
                    if (Vector3.Project(movementControl.velocity, gravityVector).sqrMagnitude * 5.00f > 0.05f)
                    {
                        SendMessage("OnLand");
                    }
                }

                groundHit = contact.point;
                groundNormal = contact.normal;
                    maxAngle = angle;
                    grounded = true;
            }
        }
    }

    void FixedUpdate()
    {
        if (Game.pause)
        {
            return;
        }

        if (grounded)
        {
            jumpingControl.jumping = false;

            Vector3 newVelocity = GetInputVelocity(inputVelocity);
            newVelocity *= movementControl.movementModifier;
            movementControl.velocity = rigidbody.velocity;
            Vector3 vel = newVelocity - movementControl.velocity;

            // Project the velocity vector onto the ground
            if (grounded)
                vel = ProjectOntoPlane(vel, groundNormal);

            
            // prevents uncontrolable climbing on walls
            if (wallnormal != Vector3.zero && Vector3.Dot(vel.normalized, wallnormal.normalized) < 0f)
            {
                vel = ProjectOntoPlane(vel, wallnormal);
            }
            rigidbody.AddForce(vel, ForceMode.VelocityChange);

            UpdateCurrentStep();
            HandleRun();
            HandleCrouch();
            HandleBob();
        }
        else if (ladderControl.isOnLadder)
        {
            Vector3 newVelocity = GetInputVelocity(inputVelocity);
            movementControl.velocity = rigidbody.velocity;
            Vector3 vel = newVelocity - movementControl.velocity;
            rigidbody.AddForce(vel, ForceMode.VelocityChange);
        }
        else
        {
            movementControl.velocity = rigidbody.velocity;
        }

        HandleGravity();

        // Jump
        UpdateFunction();
        UpdateMovementModifier();
        KeepMeUp();

        if (debug) // dev commands
        {
            if (Input.GetKeyUp(KeyCode.L))
            {
                if (!jumpingControl.isLanding)
                {
                    StartCoroutine("LandingCoroutine", 1.00f);
                }
            }
            if (Input.GetKeyUp(KeyCode.I))
            {
                Debug.Log("max contacts were: " + maxContacts);
            }
        }
    }

    private bool IsAgainsWall(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            float dotNrm = Vector3.Dot(contact.normal, transform.up);
            if (dotNrm < WALLANGLE && dotNrm > -WALLANGLE)
            {
                draw(contact.point, contact.normal, Color.cyan);
                wallnormal = contact.normal;
                return true;
            }
        }
        wallnormal = Vector3.zero;
        return false;
    }

    void UpdateFunction()
    {
        Vector3 velocity = HandleJumping(rigidbody.velocity);
        rigidbody.AddForce(velocity, ForceMode.VelocityChange);
    }

    private Vector3 GetInputVelocity(Vector3 velocity)
    {
        if (ladderControl.enabled && ladderControl.isOnLadder && Vector3.Angle(transform.up, ladderControl.ladder.up) < 5f)
        {
            velocity *= ladderControl.ladderSpeed;
            Vector3 v = ladderControl.ladder.up;
            Vector3 h = ladderControl.ladder.right;
            if (Vector3.Angle(cameraObject.forward, ladderControl.ladder.forward) > 90)
            {
                v = -v;
            }
            return v * velocity.z + h * velocity.x;
        }
        velocity.z *= (velocity.z > 0) ? movementControl.forwardWalkSpeed : movementControl.backwardWalkSpeed;
        velocity.x *= movementControl.sideWalkSpeed;
        return forward * velocity.z + right * velocity.x;
    }

    private Vector3 TransformInputVelocity(Vector3 velocity)
    {
        Vector3 forward = cameraObject.forward;
        Vector3 v = transform.up;
        Vector3 h = Vector3.Cross(v, forward).normalized;
        forward = Vector3.Cross(h, v).normalized;

        return forward * velocity.z + h * velocity.x;
    }

    private Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal)
    {
        return v - Vector3.Project(v, normal);
    }

    private Vector3 ProjectToSteepGround(Vector3 v, Vector3 normal)
    {
        Vector3 n = ProjectOntoPlane(normal, -Physics.gravity).normalized;
        v = SubstractVectorValue(v, -Physics.gravity);
        n = Vector3.Project(v, n);
        n = n + (n * slidingControl.speedControl) + (v - n) * slidingControl.sidewaysControl;
        return n * slidingControl.slidingSpeed;
    }

    void HandleGravity()
    {
        if (!rigidbody.useGravity
            && !grounded
            && !ladderControl.isOnLadder)
        {
            rigidbody.AddForce(gravityVector * gravityValue * rigidbody.mass, ForceMode.Force);
        }
    }

    void KeepMeUp()
    {
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, -gravityVector);
        transform.rotation = Quaternion.Lerp(
            transform.rotation,
            rot,
            rotationControl.alignSpeed * Time.deltaTime);
    }

    void HandleCrouch()
    {
        this.capsule.height = Mathf.Lerp(crouchingControl.crouchHeight, crouchingControl.defaultHeight, crouchingControl.crouchProcessValue);
        if (inputCrouch && canCrouch)
        {
            crouchingControl.isCrouching = true;
            crouchingControl.crouchProcessValue = Mathf.SmoothDamp(crouchingControl.crouchProcessValue, 0f, ref crouchingControl.temp, crouchingControl.toCrouchSpeed);
        }
        else if (!inputCrouch && CanStandUp())
        {
            crouchingControl.isCrouching = false;
            crouchingControl.crouchProcessValue = Mathf.SmoothDamp(crouchingControl.crouchProcessValue, 1f, ref crouchingControl.temp, crouchingControl.toCrouchSpeed);
        }
    }

    void HandleRun()
    {
        if (Mathf.Abs(inputVelocity.x) < 0.1f)
        {
            cameraObject.camera.fov = Mathf.Lerp(60.0f, 55.0f, movementControl.runProcessValue);
        }
        if (inputRun && canRun && inputVelocity.magnitude > 0.01f)
        {
            movementControl.isRunning = true;
            movementControl.runProcessValue = Mathf.SmoothDamp(movementControl.runProcessValue, 1f, ref movementControl.temp, movementControl.runAcceleration);
        }
        else
        {
            movementControl.isRunning = false;
            movementControl.runProcessValue = Mathf.SmoothDamp(movementControl.runProcessValue, 0f, ref movementControl.temp, movementControl.runAcceleration);
        }
    }

    void HandleBob()
    {
        if (grounded)
        {

            float xDist = movementControl.currentStepLength * bobbingControl.bobSpeed;
            float YPos = Mathf.Sin(xDist * 2f) * bobbingControl.bobVertical * movementControl.movementModifier;
            float XPos = Mathf.Cos(xDist) * bobbingControl.bobHorizontal * movementControl.movementModifier;

            cameraObject.localPosition = bobbingControl.defaultPosition + 
                Vector3.up * YPos +
                Vector3.forward * XPos;

            if (YPos < 0f)
            {
                if (bobbingControl.readyToStep)
                {
                    gameObject.SendMessage("OnStep", SendMessageOptions.DontRequireReceiver);
                    bobbingControl.readyToStep = false;
                }
            }
            else
            {
                bobbingControl.readyToStep = true;
            }
        }
    }

    void UpdateMovementModifier()
    {
        if (movementControl.isRunning)
        {
            movementControl.movementModifier = Mathf.Lerp(movementControl.walkScale, movementControl.runScale, movementControl.runProcessValue);
        }
        else if (crouchingControl.isCrouching)
        {
            movementControl.movementModifier = Mathf.Lerp(movementControl.crouchScale, movementControl.walkScale, crouchingControl.crouchProcessValue);
        }
        else if (movementControl.walkScale > movementControl.movementModifier)
        {
            movementControl.movementModifier = Mathf.Lerp(movementControl.crouchScale, movementControl.walkScale, crouchingControl.crouchProcessValue);
        }
        else
        {
            movementControl.movementModifier = Mathf.Lerp(movementControl.walkScale, movementControl.runScale, movementControl.runProcessValue);
        }
    }

    float RayCastDistance()
    {
        RaycastHit hit = new RaycastHit();
        Ray ray = new Ray(transform.position, Physics.gravity.normalized);

        Physics.Raycast(ray, out hit);

        return hit.distance;
    }

    void UpdateCurrentStep()
    {
        if (isStanding)
        {
            return;
        }
        movementControl.lastPosition = movementControl.currentPosition;
        movementControl.currentPosition = transform.position;

        movementControl.velocity = movementControl.lastPosition - movementControl.currentPosition;
        movementControl.currentStepLength += movementControl.velocity.magnitude;
    }


    IEnumerator LandingCoroutine(float velocity)
    {
        // LANDING CODE.
        jumpingControl.isLanding = true;
        Vector3 upperLimit = cameraObject.localPosition;

        float lowerLimitOffset = Mathf.Clamp(velocity * jumpingControl.landingVelocityScale, 0.15f, 0.45f);

        Vector3 lowerLimit = new Vector3(0f, upperLimit.y - lowerLimitOffset, 0f);
        float landingTime = jumpingControl.landingTime;

        iTween.MoveTo(cameraObject.gameObject, iTween.Hash("position", lowerLimit, "time", landingTime / 2f, "easetype", iTween.EaseType.linear, "islocal", true));
        yield return new WaitForSeconds(landingTime / 2);
        iTween.MoveTo(cameraObject.gameObject, iTween.Hash("position", upperLimit, "time", landingTime / 2f, "easetype", iTween.EaseType.linear, "islocal", true));
        yield return new WaitForSeconds(landingTime / 2);

        jumpingControl.isLanding = false;
    }


    void OnGravityChanged()
    {
        OnGravityChanged(Physics.gravity);
    }

    void OnGravityChanged(Vector3 gravity)
    {
        grounded = false;
        gravityVector = gravity.normalized;
        rotationControl.alignSpeed = Mathf.Clamp((1f / RayCastDistance()) * rotationControl.alignMultiplier, rotationControl.alignSpeedMin, rotationControl.alignSpeedMax);
    }

    public void OnLadderEnter(Transform ladderObject)
    {
        ladderControl.isOnLadder = true;
        ladderControl.ladder = ladderObject;
    }

    public void OnLadderExit()
    {
        ladderControl.isOnLadder = false;
        ladderControl.ladder = null;
    }

    #endregion

    bool TooSteep()
    {
        return Vector3.Angle(-Physics.gravity, groundNormal) > slopeMaximum;
    }

    Vector3 HandleJumping(Vector3 velocity)
    {
        if (!jumpingControl.enabled)
        {
            return Vector3.zero;
        }
        Vector3 newVelocity = Vector3.zero;
        
        if ( !inputJump )
        {
            jumpingControl.holdingJump = false;
            jumpingControl.lastButtonDownTime = -100;
        }

        if (inputJump && (jumpingControl.lastButtonDownTime < 0))
        {
			jumpingControl.lastButtonDownTime = Time.time;
        }
        if (grounded)
        {

			if (Time.time - jumpingControl.lastButtonDownTime < WALLANGLE)
            {
                grounded = false;
                jumpingControl.jumping = true;
                jumpingControl.lastStartTime = Time.time;
				jumpingControl.lastButtonDownTime = -100;
                jumpingControl.holdingJump = true;

                if (wallnormal == Vector3.zero)
                {
                    jumpingControl.jumpDir = Vector3.Lerp(-gravityVector, groundNormal, jumpingControl.perpAmount);
                }
                else
                {
                    jumpingControl.jumpDir = -gravityVector;
                }
                newVelocity = jumpingControl.jumpDir * CalculateJumpVerticalSpeed(jumpingControl.baseHeight);
                SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
            }
			else
            {
                jumpingControl.holdingJump = false;
            }
        }

        return newVelocity;
    }

    Vector3 ApplyGravityAndJumping(Vector3 velocity)
    {
        if (!inputJump || !canControl)
        {
            jumpingControl.holdingJump = false;
            jumpingControl.lastButtonDownTime = -100;
        }

        if (inputJump && jumpingControl.lastButtonDownTime < 0 && canControl)
        {
            jumpingControl.lastButtonDownTime = Time.time;
        }

        if (grounded)
        {
            velocity = Vector3.Min(Vector3.zero, velocity)
                + gravityVector * gravityValue * Time.deltaTime;
        }

        else
        {
            // Apply gravity
            velocity = movementControl.velocity + gravityVector * Time.deltaTime;

            // Jump gravity control
            if ((jumpingControl.jumping && jumpingControl.holdingJump))
            {
                // Calculate the duration that the extra jump force should have effect.
                // If we're still less than that duration after the jumping time, apply the force.
                if (Time.time < jumpingControl.lastStartTime + jumpingControl.extraHeight / CalculateJumpVerticalSpeed(jumpingControl.baseHeight))
                {
                    velocity += -gravityVector * gravityValue * Time.deltaTime;
                }
            }


            // Make sure we don't fall any faster than maxFallSpeed. This gives our character a terminal velocity.
            velocity.y = Mathf.Max(velocity.y, -movementControl.maxFallSpeed);
        }

        if (grounded)
        {
            // Jump only if the jump button was pressed down in the last 0.2 seconds.
            // We use this check instead of checking if it's pressed down right now
            // because players will often try to jump in the exact moment when hitting the ground after a jump
            // and if they hit the button a fraction of a second too soon and no new jump happens as a consequence,
            // it's confusing and it feels like the game is buggy.
            if (jumpingControl.enabled
                && canControl
                && (Time.time - jumpingControl.lastButtonDownTime < 0.2))
            {
                grounded = false;
                jumpingControl.jumping = true;
                jumpingControl.lastStartTime = Time.time;
                jumpingControl.lastButtonDownTime = -100;
                jumpingControl.holdingJump = true;

                // Calculate the jumping direction
                if (TooSteep())
                {
                    jumpingControl.jumpDir = Vector3.Slerp(-gravityVector, groundNormal, jumpingControl.steepPerpAmount);
                }
                else
                {
                    jumpingControl.jumpDir = Vector3.Slerp(-gravityVector, groundNormal, jumpingControl.perpAmount);
                }

                // Apply the jumping force to the velocity. Cancel any vertical velocity first.
                velocity.y = 0;
                velocity += jumpingControl.jumpDir * CalculateJumpVerticalSpeed(jumpingControl.baseHeight);

                // Call Jump
                SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                jumpingControl.holdingJump = false;
            }
        }

        return velocity;
    }

    float CalculateJumpVerticalSpeed(float height)
    {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2f * height * gravityValue);
    }

    bool MoveWithPlatform()
    {
        return (
            platformControl.enabled
            && (grounded || platformControl.movementTransfer == MovementTransferOnJump.PermaLocked)
            && platformControl.activePlatform != null
            );
    }

    IEnumerator SubtractNewPlatformVelocity()
    {
        if (platformControl.enabled)
        {
            // platform is fresh, we use this to check for multiple contact points (edges of collision)
            if (platformControl.movementTransfer == MovementTransferOnJump.InitTransfer ||
                platformControl.movementTransfer == MovementTransferOnJump.PermaTransfer)
            {
                if (platformControl.newPlatform)
                {
                    Transform platform = platformControl.activePlatform;
                    yield return new WaitForFixedUpdate();
                    yield return new WaitForFixedUpdate();

                    // it's a big platform, so we're probably not on it anymore.
                    if (grounded && platform == platformControl.activePlatform)
                    {
                        yield return 1;
                    }
                }
                movementControl.velocity -= platformControl.platformVelocity;
            }
        }
    }

    void SetVelocity(Vector3 velocity)
    {
        grounded = false;
        movementControl.velocity = velocity;
        movementControl.frameVelocity = Vector3.zero;
        SendMessage("OnExternalVelocity");
    }

    // takes out vector1's value that is in the direction of vector2
    Vector3 SubstractVectorValue(Vector3 vector1, Vector3 vector2)
    {
        return vector1 - Vector3.Project(vector1, vector2);
    }

    // simple check if two vectors are having a generall same direction via dotProduct
    bool InSameDirection(Vector3 vector1, Vector3 vector2)
    {
        return Vector3.Dot(vector1.normalized, vector2.normalized) > 0f;
    }
}
