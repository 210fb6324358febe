/*
 * Drives the runner's rigidbody: forward speed from wheel torque and air acceleration, steering
 * toward integer lanes on x, jumps, slams and death detection. Other systems reach it through
 * static events (Part speed and collision events, trailer effects, game start and track complete,
 * death conditions), subscribed in Awake and Start and removed in OnDestroy. The body stays
 * kinematic until onStartGame. FixedUpdate runs the physics step in a fixed order and publishes z
 * position and speed through static fields. Velocity changes add the negated current velocity plus
 * a target, so a component ends at the target value rather than being increased.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunnerPlayer : MonoBehaviour {

    public static event Action<RunnerPlayer> playerCreatedEvent;
    public event Action<bool> playerJumped;
    public event Action<bool> playerLanded;
    public event Action slamStarted;
    public event Action<bool> laneWillChange;
    public event Action<WheelHit> slamEvent;

    public static bool godMode;

    public LayerMask castMask = 1;
    /// <summary>
    /// Layer 20, used at game start to collect coins overlapping the spawn point.
    /// </summary>
    LayerMask starMask = 1 << 20;

    WheelCollider wheel;

    [SerializeField]
    private float jumpForce                 = 10f;
    [SerializeField]
    private float slamForce                 = 15f;
    [SerializeField]
    private float sideWaysMovementSpeed     = 25f;

    private int currentLane                 = 0;

    [SerializeField]
    private float onAirAcceleration         = 10f;

    public bool dropDead { get; private set; }

    private LayerMask floorMask             = 1 << 31;
    private LayerMask physicsMsk            = 1 << 27;
    private LayerMask jumpableTriggers      = 1 << 25;

    /// <summary>
    /// Falling below this world y starts the drop death in dropDeathTest.
    /// </summary>
    private float dropHeight                = -1f;

    List<Collide> frameCollide;

    float jumpCoolDown                      = 0.1f;
    float radius                            = 0.5f;
    private float lastCastTime              = 0f;
    private float minCastDelay              = 0.05f;
    /// <summary>
    /// Ground-check capsule for jump(), from 0.7 ahead to 0.9 behind at height 0.2, added to the
    /// world position without rotation.
    /// </summary>
    Vector3 start                           = new Vector3(0, 0.2f, 0.7f);
    Vector3 end                             = new Vector3(0, 0.2f, -0.9f);
    float halfJumpCastradius                = 0.5f;
    /// <summary>
    /// Shorter, higher capsule used by halfJump, so small jumps need contact closer to the body.
    /// </summary>
    Vector3 halfJumpCaststart               = new Vector3(0, 0.45f, 0.4f);
    Vector3 halfJumpCastend                 = new Vector3(0, 0.45f, -0.4f);

    public bool doubleJumped                = false;

    /// <summary>
    /// Static z position and speed written each physics step for other code; zVelocity is zeroed
    /// while dead.
    /// </summary>
    public static float zPosition;
    public static float zVelocity;
    public static float playerMaxVelocity   = 90f;
    float origin;
    public float yVelocity { get; private set; }

    bool alive                              = true;

    public float torque;
    public bool slammed                     = false;
    bool useBounds                          = false;
    float drag, originalDrag;
    float slowDrag                          = 2f;

    int collisionTriggerFrame               = 0;

    bool invertController                   = false;

    Transform cachedTransform;
    Rigidbody cachedRigidbody;

    public float maxVelocity;

    float lastJumpTime                      = 0;

    [SerializeField]
    private float slamDownDrag;
    public bool falling                     = false;
    public bool isGrounded                  = false;

    Quaternion rotationalInertia;
    Vector3 prevFramePosition;

    void Awake () {

        cachedTransform = transform;
        cachedRigidbody = rigidbody;
                
        wheel = gameObject.GetComponentInChildren<WheelCollider>();
        drag = cachedRigidbody.drag;

        originalDrag = drag;
        
        // Floor (31), physics (27) and jumpable trigger (25) layers are always added to the
        // inspector mask, so jump ground checks and death casts see them.
        castMask = castMask | floorMask | physicsMsk | jumpableTriggers;

        if (playerCreatedEvent != null) {
            playerCreatedEvent(this);
        }

        Part.speedSetEvent                  += setVelocity;
        Part.speedModifierEvent             += accelerate;
        Part.speedMultiplicationEvent       += multiplyVelocity;

        Part.triggeCollisionEvent           += onCollisionTriggered;

        // Spawn z kept so die() can restore zPosition after a fall.
        origin = cachedTransform.position.z;
        zPosition = origin;

        cachedRigidbody.isKinematic = true;

        Game.trackComplete += onTrackComplete;
        Game.gameStarted += onStartGame;

        if (!Game.initialized) {
            onStartGame();
        }
        
        rigidbody.inertiaTensor = new Vector3(0.18f, 0.18f, 0.02f);
        enabled = true;

        DeathCondition.deathConditionTriggered += onDie;

        TrailerTrigger.effectTriggeredEvent += onTrailerEvent;

    }

    void Start() {
        // Lanes are integer x positions, so the starting lane is the rounded spawn x.
        currentLane = Mathf.RoundToInt(transform.position.x);
        enabled = true;
        
        rotationalInertia = rigidbody.inertiaTensorRotation;
        rigidbody.inertiaTensor = new Vector3(0.18f, 0.18f, 0.02f); 

        if (setHatColliderNowEvent != null) {
            setHatColliderNowEvent();
        }

        playerMaxVelocity = maxVelocity;

        BoostCheckPoint.spawnPositionChanged += onSpawnChanged;
    }

    void onSpawnChanged() {
        zPosition = cachedTransform.position.z;
    }

    void onTraileSlowDownEvent() {

        drag = slowDrag;
        cachedRigidbody.drag = drag;
    }

    void onTrailerEvent(TrailerTrigger.Effect _effect) {
        if (_effect == TrailerTrigger.Effect.SlowDown) {
            onTraileSlowDownEvent();
        } else if (_effect == TrailerTrigger.Effect.RestoreSpeed) {
            onTrailerSlowDownEnd();
        }
    }

    void onTrailerSlowDownEnd() {

        drag = originalDrag;
        cachedRigidbody.drag = drag;
    }

    void onStartGame() {
        // The body only becomes dynamic and enabled if the object is active; the coin sweep below
        // runs either way.
        if (gameObject.activeSelf) {
            rigidbody.inertiaTensor = new Vector3(0.18f, 0.18f, 0.02f);
            enabled = true;
            rigidbody.isKinematic = false;
            StartCoroutine(setInertia());

        }
        // Collects coins already overlapping the player at start, using a sphere of radius 1
        // centred half a unit above the position.
        Collider[] cols = Physics.OverlapSphere(cachedTransform.position + Vector3.up * 0.5f, 1f, starMask);
        foreach (Collider c in cols) {
            Coin coin = c.gameObject.GetComponent<Coin>();
            if (coin != null) {
                coin.manualTrigger();
            }
        }
    }

    /// <summary>
    /// Waits two frames after the body turns dynamic, then reapplies the rotation captured in Start
    /// and the fixed inertia tensor.
    /// </summary>
    IEnumerator setInertia() {
        yield return null;
        yield return null;
        rigidbody.inertiaTensorRotation = rotationalInertia;
        rigidbody.inertiaTensor = new Vector3(0.18f, 0.18f, 0.02f);
    }

    void onTrackComplete(float _time) {
        // After the track ends, lanes are limited to -1..1 and left/right input is swapped.
        useBounds = true;
        invertController = true;
    }

    bool isJumpAllowed() {
        if (Time.time > lastJumpTime + jumpCoolDown) {
            return true;
        }
        return false;
    }

    public virtual void moveRight(bool _mirrored = false) {
        // With inverted controls the call goes to moveLeft with _mirrored true, which stops it
        // bouncing back. Example: after track complete, moveRight() lowers the lane by one.
        if (!_mirrored && invertController) {
            moveLeft(true);
            return;
        }
        if (!useBounds || currentLane < 1) {
            // The lane-change event fires before setLane, even when setLane then rejects the
            // change.
            if (laneWillChange != null) laneWillChange(false);
            setLane(currentLane + 1);
        }
    }

    public virtual void moveLeft(bool _mirrored = false) {
        if (!_mirrored && invertController) {
            moveRight(true);
            return;
        }
        if (!useBounds || currentLane > -1) {
            if (laneWillChange != null) laneWillChange(true);
            setLane(currentLane - 1);
        }
    }

    public float getRpm() {
        return wheel.rpm;
    }

    void setLane(int _lane) {
        if (dropDead) return;
        // Without bounds any lane is accepted; with bounds only -1, 0 or 1 that differs from the
        // current lane.
        if (!useBounds || (_lane > -2 && _lane < 2 && _lane != currentLane)) {
            TempAudioController.playEffect(TempAudioController.effectAudio.laneSwitch);
            currentLane = _lane;
        }
    }

    public virtual void drop() {
        // An airborne, not yet slamming player slams; otherwise the call becomes a half jump.
        if (!slammed && wheel.isGrounded == false) {
            slammed = true;
            
            if(slamStarted != null) {
                slamStarted();
            }

            TempAudioController.playEffect(TempAudioController.effectAudio.laneSwitch);

            cachedRigidbody.drag = slamDownDrag;
            // Downward speed grows with forward speed. Example: slamForce 15 at z velocity 40
            // gives a 35 units/s downward change.
            cachedRigidbody.AddForce(-Vector3.up * (slamForce + rigidbody.velocity.z * 0.5f), ForceMode.VelocityChange);
        }
        else {
            halfJump();
        }
    }

    void sideWaysMovement() {

        // Replaces x velocity with a spring toward the lane centre. Example: lane 1, x 0.6, speed
        // 25 gives an x velocity of 10; y and z are unchanged.
        Vector3 forward = -cachedRigidbody.velocity;
        forward.x += (currentLane - cachedTransform.position.x) * sideWaysMovementSpeed;
        forward.y = 0;
        forward.z = 0;
        cachedRigidbody.AddForce(forward, ForceMode.VelocityChange);

    }

    /// <summary>
    /// Sets z velocity exactly to _velocity and leaves x and y alone.
    /// </summary>
    void setVelocity(float _velocity) {
        Vector3 vel = -cachedRigidbody.velocity;
        vel.x = 0;
        vel.y = 0;
        vel.z += _velocity;

        cachedRigidbody.AddForce(vel, ForceMode.VelocityChange);
    }

    void velocityClamp() {

        falling = wheel.isGrounded == false && cachedRigidbody.velocity.y < -0.1f;
        isGrounded = wheel.isGrounded;

        // Caps z speed to plus or minus maxVelocity by the same set-to-target pattern; speeds
        // inside the range are untouched.
        if (cachedRigidbody.velocity.z > maxVelocity) {
            Vector3 vel = -cachedRigidbody.velocity;
            vel.x = 0;
            vel.y = 0;
            vel.z += maxVelocity;

            cachedRigidbody.AddForce(vel, ForceMode.VelocityChange);
        }

        else if (cachedRigidbody.velocity.z < -maxVelocity) {
            Vector3 vel = -cachedRigidbody.velocity;
            vel.x = 0;
            vel.y = 0;
            vel.z += -maxVelocity;

            cachedRigidbody.AddForce(vel, ForceMode.VelocityChange);
            return;
        }
    }

    public void multiplyVelocity(float _multiplier, bool _ignoreMass = false) {
        Vector3 velocity = cachedRigidbody.velocity;
        velocity.x = 0;
        velocity.y = 0;
        velocity.z *= _multiplier;
        // Only the upper cap applies here. Without _ignoreMass the difference is applied as an
        // impulse, so the final speed change is divided by the body's mass.
        if(velocity.z > maxVelocity) {
            velocity.z = maxVelocity;
        }
        velocity.z -= cachedRigidbody.velocity.z;

        if (_ignoreMass) {
            cachedRigidbody.AddForce(velocity, ForceMode.VelocityChange);
        } else {
            cachedRigidbody.AddForce(velocity, ForceMode.Impulse);
        }
    }

    void slamtest() {
        WheelHit hit;
        // Ends a slam at the first wheel ground contact, restoring the stored drag (the trailer
        // slowdown drag, if active) and raising slamEvent with the hit.
        if(slammed && wheel.GetGroundHit(out hit)) {
            cachedRigidbody.drag = drag;
            if(slamEvent != null) {
                slamEvent(hit);
            }
            TempAudioController.playEffect(TempAudioController.effectAudio.slam);
            slammed = false;
        }
    }

    public void jump() {
        if (isJumpAllowed()) {
            // Ground contact gives a normal jump; otherwise an air jump is tried, and doubleJumped
            // is true only while executeJump and its listeners run.
            if (Physics.CheckCapsule(transform.position + start, transform.position + end, radius, castMask)) {
                executeJump();
            }
            else if (BoostJump.canAirJump()) {

                doubleJumped = true;
                executeJump();
                doubleJumped = false;
            }
        }
    }

    void executeJump() {

        if (playerJumped != null) {
            playerJumped(false);
        }

        lastJumpTime = Time.time;
        TempAudioController.playEffect(TempAudioController.effectAudio.jump);
        rigidbody.AddForce(Vector3.up * jumpForce, ForceMode.VelocityChange);
    }

    void executeSmallJump() {
        TempAudioController.playEffect(TempAudioController.effectAudio.smallJump);
        if (playerJumped != null) {
            playerJumped(true);
        }
        lastJumpTime = Time.time;
        // Three quarters of the normal jump force; playerJumped(true) marks the small jump to
        // listeners.
        rigidbody.AddForce(Vector3.up * jumpForce*0.75f, ForceMode.VelocityChange);
    }


    public void halfJump() {
        if (isJumpAllowed()) {
            if (Physics.CheckCapsule(transform.position + halfJumpCaststart, transform.position + halfJumpCastend, halfJumpCastradius, castMask)) {
               executeSmallJump();
            }
        }
    }

    public void accelerate(float _addition) {
        Vector3 velocity = cachedRigidbody.velocity;
        // Adds _addition to z speed, capped at maxVelocity only from above, and applies just the z
        // difference.
        velocity += Vector3.forward * _addition;
        if (velocity.z > maxVelocity) {
            velocity.z = maxVelocity;
        }
        velocity.x = 0;
        velocity.y = 0;
        velocity.z -= cachedRigidbody.velocity.z;
        cachedRigidbody.AddForce(velocity, ForceMode.VelocityChange);
    }

    public void constantAccelerate() {
        // In the air the motor is off and a constant forward acceleration applies; on the ground
        // the air jump resets and torque drives the wheel.
        if (!wheel.isGrounded) {
            cachedRigidbody.AddForce(Vector3.forward * onAirAcceleration, ForceMode.Acceleration);
            wheel.motorTorque = 0;
            return;
        }
        else {
            BoostJump.resetJump();
        }
        wheel.motorTorque = torque;
    }

    void onCollisionTriggered(Collider _c, float _stiffness) {

        // Handles at most one triggered collision per rendered frame.
        if(collisionTriggerFrame == Time.frameCount) {
            return;
        }
        collisionTriggerFrame = Time.frameCount;

        Vector3 velocity = cachedRigidbody.velocity;

        // A falling body bounces upward at 1.2 times its speed scaled by stiffness and its slam
        // ends. Example: vy -10 with stiffness 0.5 gives +6; a rising body keeps its direction
        // scaled.
        if (velocity.y < 0) {
            slammed = false;
            velocity.y = cachedRigidbody.velocity.y * -1.2f * _stiffness;
        }
        else {
            velocity.y = cachedRigidbody.velocity.y * _stiffness;
        }
        // x is set to zero in the target difference, so x velocity is left unchanged; z and y end
        // at their scaled values.
        velocity.x = 0;
        velocity.z *= _stiffness;
        velocity.z -= cachedRigidbody.velocity.z;
        velocity.y -= cachedRigidbody.velocity.y;
        cachedRigidbody.AddForce(velocity, ForceMode.VelocityChange);
    }

    void OnEnable() {
        // Resets the linecast start so the first check after enabling does not sweep from an old
        // position.
        prevFramePosition = cachedTransform.position;
    }

    void OnCollisionEnter(Collision _col) {
        // Any collision restores the stored drag, which also ends the slam drag.
        cachedRigidbody.drag = drag;

        // Floor-layer hits never kill: a contact above 0.5 in local y and more than 0.2 to one
        // side shifts the player one lane away from it.
        if (_col.transform.gameObject.layer == 31) {
            Vector3 point 
                = cachedRigidbody.ClosestPointOnBounds(_col.collider.transform.position);

            if(_col.contacts.Length > 0) {
                point = _col.contacts[0].point;
            }

            point = cachedTransform.InverseTransformPoint(point);
            if (point.y > 0.5f) {
                if (point.x > 0.2f) {
                    moveLeft(false);
                }
                else if (point.x < -0.2f) {
                    moveRight(false);
                }
            }
            return;
        }
        deathTest(_col);
    }

    bool collisionDeathTest(Vector3 _point) {
        Vector3 point = cachedTransform.InverseTransformPoint(_point);

        // Only contacts in the upper front part of the body count as deadly.
        return (point.y > 0.45f && point.z > -0.2f);
    }

    void deathTest(Collision _collision) {

        if (godMode) {
            return;
        }

        // Without contact points the closest point on the body's bounds to the other collider
        // stands in for a contact.
        if (_collision.contacts.Length == 0) {

            if (collisionDeathTest(cachedRigidbody.ClosestPointOnBounds(_collision.collider.transform.position))) {
                triggerDeath();
            }

            return;
        }

        for (int i = 0; i < _collision.contacts.Length; ++i) {

            if (collisionDeathTest(_collision.contacts[i].point)) {
                triggerDeath();
                break;
            }
        }
    }

    void triggerDeath() {
        
        // A shield turns the death into a knock-back of 3 up and 10 back.
        if (BoostShield.protectedByShield()) {
            cachedRigidbody.AddForce(new Vector3(0, 3f, -10), ForceMode.VelocityChange);
            return;
        }

        alive = false;

        TombStone.create(transform.position + Vector3.up * 0.1f);

        DeathCondition.triggerDeathCondition(DeathCondition.DeathStyle.collide);
    }

    void onDie(DeathCondition.DeathStyle _style) {
        zVelocity = 0f;
    }

    void dropDeathTest() {

        // Checked only once: the body is frozen kinematic, which also stops FixedUpdate's steps
        // until die() makes it dynamic again.
        if (cachedTransform.position.y < dropHeight && !dropDead) {
            dropDead = true;
            yVelocity = 0f;
            cachedRigidbody.velocity = Vector3.zero;
            cachedRigidbody.isKinematic = true;
            StartCoroutine(die());
        }
    }

    public static event Action setHatColliderNowEvent;

    IEnumerator die() {
        // After half a second all child colliders are disabled, zPosition returns to spawn z, and
        // the body is pushed down and reported as a drop death.
        yield return new WaitForSeconds(0.5f);
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider c in colliders) {
            c.enabled = false;
        }

        zPosition = origin;

        cachedRigidbody.isKinematic = false;
        cachedRigidbody.AddForce(Vector3.down * 10, ForceMode.Impulse);

        DeathCondition.triggerDeathCondition(DeathCondition.DeathStyle.drop);

    }


    private void OnDestroy() {

        BoostCheckPoint.spawnPositionChanged -= onSpawnChanged;
        Part.speedSetEvent -= setVelocity;
        Part.speedModifierEvent -= accelerate;
        Part.speedMultiplicationEvent -= multiplyVelocity;

        Part.triggeCollisionEvent -= onCollisionTriggered;

        TrailerTrigger.effectTriggeredEvent -= onTrailerEvent;

        Game.trackComplete -= onTrackComplete;
        Game.gameStarted -= onStartGame;
        DeathCondition.deathConditionTriggered -= onDie;

        zPosition = 0f;
    }

    private void OnDisable() {
        // Stopping coroutines here means die() or setInertia do not finish if the object is
        // disabled first.
        StopAllCoroutines();
    }

    void castDeathCheck() {

        if (godMode) {
            return;
        }

        // At most every minCastDelay seconds a short forward ray at height 0.5 looks for
        // obstacles; on other steps a line from the previous position to this one catches anything
        // passed within one step.
        if (lastCastTime + minCastDelay < Time.time) {
            lastCastTime = Time.time;
            if(Physics.Raycast(cachedTransform.position + Vector3.up * 0.5f, Vector3.forward, 0.45f, castMask)) {
                triggerDeath();
            }
        }
        else {
            Vector3 deltaOffset = Vector3.up * 0.5f;
            if(Physics.Linecast(prevFramePosition + deltaOffset, transform.position + deltaOffset, castMask)) {
                triggerDeath();
            }
        }
    }

    void FixedUpdate() {

        // Nothing runs while kinematic: before the game starts and during a drop death's freeze.
        if (cachedRigidbody.isKinematic) {
            return;
        }

        dropDeathTest();

        // Order matters: speed is clamped before motor and steering forces, and prevFramePosition
        // is saved last for the next step's linecast.
        if (!dropDead && alive) {
            zPosition = cachedTransform.position.z;
            zVelocity = cachedRigidbody.velocity.z;
            velocityClamp();
            constantAccelerate();
            sideWaysMovement();
            slamtest();
            castDeathCheck();
            yVelocity = cachedRigidbody.velocity.y;

            prevFramePosition = cachedTransform.position;

        } else {
            zVelocity = 0f;
        }
    }

}
