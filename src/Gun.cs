using DG.Tweening;

using System;

using UnityEngine;

/// <summary>
/// Single turret that yaws toward a desired angle, optionally pitches its barrel, and handles
/// recoil and muzzle flash.
/// </summary>
public class Gun : MonoBehaviour {
    public GameObject Barrel;
    public Transform[] FirePositions;
    public ParticleSystem[] MuzzleFlashes;
    public bool DoDebug;
    public Vector2 PitchLimit = Vector2.zero;
    public float MaxYaw = 11f;
    public float MinYaw = -40f;
    public float RotateSpeedY = 300f;
    public float RotateSpeedX = 20f;
    /// <summary>
    /// Set by SetRotationLimit when the allowed arc wraps past 0/360 degrees.
    /// </summary>
    private bool inverted = true;
    private float lastAttackTime = float.NegativeInfinity;
    private float startY;
    private float desiredY;
    private float desiredX;
    private Transform parent;
    private bool canAttackAngle = true;
    private bool isPlayer;
    private bool _canPitch;
    private bool _canLock;
    public bool canRotate = true;
    public bool HasRotationLimit;
    private Vector2 RotationLimit;

    [Header("Recoil")]
    public GameObject RecoilObject;
    public float KickAmount;

    private Tween recoilTween;
    private Transform lockedTarget;

    /// <summary>
    /// Gets a value indicating whether this <see cref="Gun"/> can pitch.
    /// </summary>
    /// <value><c>true</c> if can pitch; otherwise, <c>false</c>.</value>
    public bool CanPitch {
        get {
            return _canPitch;
        }
        set {
            _canPitch = value;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="Gun"/> can lock.
    /// </summary>
    /// <value><c>true</c> if can lock; otherwise, <c>false</c>.</value>
    public bool CanLock {
        get {
            return _canLock;
        }
        set {
            _canLock = value;
        }
    }

    void OnEnable() {
        //Get camera pitch event, unless Start already found this an enemy gun
        if(isPlayer || !parent) {
            EventManager.OnCameraPitchChanged += EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged += EventManager_OnTargetChanged;
            if(CanLock) {
                EventManager.OnTargetLocked += EventManager_OnTargetLocked;
            }
        }
        //Pitching can only be true if the gun is barrelled
        if(Barrel == null) {
            CanPitch = false;
        }
    }

    void OnDisable() {
        // Enemy guns dropped these subscriptions in Start and do not take them again in OnEnable,
        // so only player guns remove them here.
        if(isPlayer) {
            EventManager.OnCameraPitchChanged -= EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
            if(CanLock) {
                EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
            }
        }
    }

    private void EventManager_OnTargetChanged(Transform target) {
    }

    void EventManager_OnTargetLocked(Transform target) {
        //Don't assign target is there isn't a target
        canRotate = target == null;
        lockedTarget = target;
        if(target == null) {
            desiredY = transform.localEulerAngles.y;
            desiredX = transform.localEulerAngles.x;
            startY = transform.localEulerAngles.y;
            canAttackAngle = true;
        }
    }

    private void EventManager_OnCameraPitchChanged(float pitch) {
        if(CanPitch && PitchLimit != Vector2.zero) {
            // Maps camera pitch into a 0–1 blend across PitchLimit, e.g. a pitch of 0 gives 0.5,
            // the middle of the range.
            DoPitch(-pitch / 15f + 0.5f);
        }
    }

    void Start() {
        //Getting parent
        desiredY = transform.localEulerAngles.y;
        parent = transform.root;
        Transform player = EventManager.RequestPlayer();
        // Any gun not under the player's root is treated as enemy and stops listening to player
        // camera and target events. If no player exists yet, the gun counts as a player gun.
        if(player != null && parent != player) {
            isPlayer = false;
            EventManager.OnCameraPitchChanged -= EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
            EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
        } else {
            isPlayer = true;
        }
    }

    void Update() {
        float y = 0;
        float x = 0;
        // When the target is outside the arc, the gun returns to its start yaw at a fixed 150
        // degrees per second and levels the barrel.
        if(canAttackAngle) {
            y = Mathf.MoveTowardsAngle(transform.localEulerAngles.y, desiredY, RotateSpeedY * Time.deltaTime);

            if(CanPitch) {
                x = Mathf.MoveTowardsAngle(Barrel.transform.localEulerAngles.x, desiredX, RotateSpeedX * Time.deltaTime);
            }
        } else {
            y = Mathf.MoveTowardsAngle(transform.localEulerAngles.y, startY, 150 * Time.deltaTime);
            //Assuming start X will always be zero
            if(CanPitch) {
                x = Mathf.MoveTowardsAngle(Barrel.transform.localEulerAngles.x, 0, RotateSpeedX * Time.deltaTime);
            }
        }

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
        if(CanPitch) {
            Barrel.transform.localEulerAngles = new Vector3(x, Barrel.transform.localEulerAngles.y, Barrel.transform.localEulerAngles.z);
        }
    }

    /// <summary>
    /// Determines whether this instance can attack the specified fireRate.
    /// </summary>
    /// <param name="fireRate">Fire rate.</param>
    public bool CanAttack(float fireRate) {
        // Firing needs an allowed angle and the cooldown elapsed; a true result also records the
        // shot time, so a call counts as a shot.
        bool attack = canAttackAngle && lastAttackTime + fireRate < Time.time;
        if(DoDebug) {
            Debug.Log("Can attack angle is: " + canAttackAngle);
            Debug.Log("fire time is: " + (lastAttackTime + fireRate < Time.time));
        }
        if(attack) {
            lastAttackTime = Time.time;
        }
        return attack;
    }

    /// <summary>
    /// Fire the gun.
    /// </summary>
    public void Fire() {
        // Rapid fire keeps restarting the one second timer, so flashes stay visible until a second
        // after the last shot.
        CancelInvoke("DisableFX");
        for(int i = 0; i < MuzzleFlashes.Length; i++) {
            MuzzleFlashes[i].gameObject.SetActive(true);
            MuzzleFlashes[i].Play();
        }
        Invoke("DisableFX", 1f);

        if(RecoilObject != null) {
            if(recoilTween != null) {
                // A running kick is killed and z is reset to 0, so repeated shots never add up the
                // offset.
                recoilTween.Kill();
            }
            RecoilObject.transform.localPosition = new Vector3(RecoilObject.transform.localPosition.x, RecoilObject.transform.localPosition.y, 0);
            recoilTween = RecoilObject.transform.DOLocalMoveZ(KickAmount, 0.2f).OnComplete(RecoilComplete);
        }
    }

    private void RecoilComplete() {
        recoilTween = RecoilObject.transform.DOLocalMoveZ(0, 1f);
    }

    private void DisableFX() {
        for(int i = 0; i < MuzzleFlashes.Length; i++) {
            MuzzleFlashes[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the rotation limit.
    /// </summary>
    /// <param name="limit">Limit.</param>
    public void SetRotationLimit(Vector2 limit) {
        startY = transform.localEulerAngles.y;

        // Both limits wrap into 0..360, so an arc across 0/360 becomes inverted, e.g. start 10
        // with limits -30 and 30 gives 340 and 40.
        float xLimit = (startY + limit.x + 360) % 360;

        RotationLimit = new Vector2(xLimit, (startY + limit.y) % 360);
        inverted = RotationLimit.x > RotationLimit.y;

        if(DoDebug) {
            Debug.Log("Set Rotation limit on: " + gameObject.name);
            Debug.Log("Approximately 0 is: " + Mathf.Approximately(0, startY));
            Debug.Log("Start Y is: " + startY);
            Debug.Log("X limit is: " + xLimit);
            Debug.Log("Rotation limit is: " + RotationLimit);
        }
    }

    public void Rotate(float angle) {
        if(canRotate) {
            //Rotate y axis 
            if(HasRotationLimit) {

                // The angle is made relative to the root ship and mapped into (0, 360] to compare
                // with the limits.
                var desiredY = angle - parent.eulerAngles.y;
                if(desiredY <= 0) {
                    desiredY += 360;
                }
                //Inverted limitation
                if(inverted) {
                    // An inverted arc covers two pieces, from RotationLimit.x to 360 and from 0 to
                    // RotationLimit.y; the angle is clamped into whichever side it lies on.
                    if(desiredY > RotationLimit.x) {
                        this.desiredY = Mathf.Clamp(desiredY, RotationLimit.x, 360);
                        // Attacking is allowed only strictly inside the arc; a clamped value
                        // sitting on the edge blocks firing. 360 is the arc's middle, yaw 0.
                        canAttackAngle = this.desiredY > RotationLimit.x && this.desiredY <= 360;
                    } else {
                        this.desiredY = Mathf.Clamp(desiredY, 0, RotationLimit.y);
                        canAttackAngle = this.desiredY > 0 && this.desiredY < RotationLimit.y;
                    }
                } else { //Normal limitation
                    this.desiredY = Mathf.Clamp(desiredY, RotationLimit.x, RotationLimit.y);
                    canAttackAngle = this.desiredY > RotationLimit.x && this.desiredY < RotationLimit.y;
                }
            } else {
                if(!parent) {
                    parent = transform.root;
                }
                desiredY = angle - parent.eulerAngles.y;
                canAttackAngle = true;
            }
        } else {
            LookAtTarget();
        }
    }

    /// <summary>
    /// Rotate the gun to a certain rotation
    /// </summary>
    /// <param name="rotation"></param>
    /// <param name="localRotation"></param>
    public bool Rotate(Quaternion rotation, bool localRotation = false) {
        if(canRotate) {
            if(!parent) {
                parent = transform.root;
            }

            var euler = rotation.eulerAngles;
            if(localRotation) {
                this.desiredY = euler.y;
                this.desiredX = euler.x;
            } else {
                //Attack angle x is the dot of up and direction
                float desiredX = Mathf.Asin(Vector3.Dot(transform.forward, rotation * Vector3.up)) * Mathf.Rad2Deg;
                this.desiredX = Mathf.Clamp(desiredX, MinYaw, MaxYaw);

                this.desiredY = euler.y - parent.eulerAngles.y;
            }
            canAttackAngle = true;
        } else {
            LookAtTarget();
        }
        // The gun counts as aimed when its current forward is within about 18 degrees of the
        // requested direction (dot over 0.95), not when it has finished turning.
        return Vector3.Dot(rotation * Vector3.forward, transform.forward) > 0.95f;
    }

    /// <summary>
    /// Do the pitch manually
    /// </summary>
    /// <param name="pitch"></param>
    public void DoPitch(float pitch) {
        float rotationX = Mathf.Lerp(PitchLimit.x, PitchLimit.y, pitch);
        Barrel.transform.localEulerAngles = new Vector3(rotationX, Barrel.transform.localEulerAngles.y, Barrel.transform.localEulerAngles.z);
    }

    /// <summary>
    /// Locks on target.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <returns>True if the gun already points at the target, otherwise false.</returns>
    public bool LockOnTarget(Transform target) {
        if(target == null) {
            return false;
        }

        var boundBox = target.GetComponent<ZenmerexGame.BoundsBox.BoundsBox>();
        // Aims at the point of the target's bounds box closest to the first muzzle, or at its
        // pivot when it has no box.
        var lockedPoint = boundBox != null ? boundBox.ClosestPoint(FirePositions[0].position) : target.position;
        var desiredDirection = Vector3.Normalize(lockedPoint - transform.position);

        return Rotate(Quaternion.LookRotation(desiredDirection));
    }

    /// <summary>
    /// Determines if the gun can hit target.
    /// </summary>
    /// <returns><c>true</c> if this instance can hit target; otherwise, <c>false</c>.</returns>
    /// <param name="target">Target.</param>
    /// <param name="layerMask">Layer mask.</param>
    public bool CanHitTarget(Transform target, LayerMask layerMask) {
        var boundBox = target.GetComponent<ZenmerexGame.BoundsBox.BoundsBox>();
        var firePos = FirePositions[0].position;
        var lockedPoint = boundBox != null ? boundBox.ClosestPoint(FirePositions[0].position) : target.position;
        // The ray reaches 5 units past the aim point so a hit on the surface is not cut off.
        var distance = Vector3.Distance(lockedPoint, firePos) + 5;
        var desiredDirection = Vector3.Normalize(lockedPoint - firePos);
        RaycastHit hit;
        if(Physics.Raycast(firePos, desiredDirection, out hit, distance, layerMask)) {
            // Only a hit on the target's own transform counts; a hit on a child collider or on
            // cover returns false.
            if(hit.transform == target) {
                Debug.DrawLine(firePos, hit.point, Color.green);
                return true;
            } else {
                Debug.DrawLine(firePos, hit.point, Color.blue);
            }
        } else {
            Debug.DrawRay(firePos, desiredDirection * distance, Color.red);
        }

        return false;
    }

    /// <summary>
    /// Looks at target
    /// </summary>
    private void LookAtTarget() {
        if(lockedTarget && CanLock) {
            var forward = lockedTarget.position - transform.position;
            var rotation = Quaternion.LookRotation(forward);
            // A factor of 150 per second makes the turn reach the target almost at once at normal
            // frame rates.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 150);
            desiredY = transform.localEulerAngles.y;
        }
    }
}
