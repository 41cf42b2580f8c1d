/*
 * Drives the player's guns. A controllable instance follows EventManager target, fire-input and
 * camera-yaw events. Other instances get a 250-radius trigger sphere whose EnemyDetection
 * component reports targets through FireOnEnemy, and each physics step they turn their guns toward
 * that target. FireCommand aims at the current target, leading moving tanks on Normal difficulty;
 * with no target, it raycasts from the stored screen targeting position. Start makes the
 * subscriptions, and OnEnable and OnDisable then mirror them, with the started flag keeping
 * OnEnable from subscribing before Start has run.
 */
using WelbeVel;
using UnityEngine;
using WelbeVel.Utility;

public class PlayerFireable : Fireable
{
    private Transform curTarget;
    private Vector2 screenPos = Vector2.zero;
    private DifficultyType difficulty;
    private bool started;

    private void OnEnable()
    {
        // The pickup handler is subscribed on every enable, including the first, because Start
        // does not add it.
        EventManager.OnPickup += EventManager_OnPickup;
        // Start subscribes the first time; a later enable subscribes again what OnDisable removed.
        if (started && Controllable)
        {
            EventManager.OnTargetChanged += EventManager_OnTargetChanged;
            EventManager.OnFireInput += FireCommand;
            EventManager.OnCameraYawChanged += EventManager_OnCameraYawChanged;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Registers a callback that receives the screen position later used for raycast aiming.
        EventManager.RequestTargettingPosition(SetTargettingPosition);

        if (Controllable)
        {
            EventManager.OnTargetChanged += EventManager_OnTargetChanged;
            EventManager.OnFireInput += FireCommand;
            EventManager.OnCameraYawChanged += EventManager_OnCameraYawChanged;
        }
        else
        {
            // Child trigger used for automatic targeting; it sits on the "EnemyDetection" layer
            // and is named after the slot.
            GameObject enemyDetectionGo = new GameObject();
            enemyDetectionGo.transform.parent = transform;
            enemyDetectionGo.transform.localPosition = Vector3.zero;
            enemyDetectionGo.transform.localEulerAngles = Vector3.zero;
            enemyDetectionGo.layer = LayerMask.NameToLayer("EnemyDetection");
            enemyDetectionGo.name = "EnemyDetection" + SlotType;

            SphereCollider enemyDetectionCollider = enemyDetectionGo.AddComponent<SphereCollider>();
            enemyDetectionCollider.radius = 250;
            enemyDetectionCollider.isTrigger = true;

            var ed = enemyDetectionGo.AddComponent<EnemyDetection>();
            ed.FireOnEnemy.AddListener(AutomaticFireOnTarget);
        }

        // The difficulty is cast from the loaded scene settings and decides whether FireCommand
        // leads targets.
        difficulty = (DifficultyType)Singleton<LoadInScenes>.Instance.Difficulty;
        started = true;
    }

    private void OnDisable()
    {
        if (Controllable)
        {
            EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
            EventManager.OnFireInput -= FireCommand;
            EventManager.OnCameraYawChanged -= EventManager_OnCameraYawChanged;
        }
        EventManager.OnPickup -= EventManager_OnPickup;
    }

    private void EventManager_OnPickup(PickupType pickup, float value)
    {
        switch (pickup)
        {
            case PickupType.DamageIncrease:
                // Passes damage scaled by the pickup value, plus 10f, to IncreaseDamage; for
                // example, damage 20 with value 0.5 passes 10.
                IncreaseDamage(damage * value, 10f);
                break;
        }
    }

    private void SetTargettingPosition(Vector2 pos)
    {
        screenPos = pos;
    }

    private void EventManager_OnTargetChanged(Transform item)
    {
        curTarget = item;
    }

    private void EventManager_OnCameraYawChanged(float angle)
    {
        // The same yaw angle is applied to every gun.
        for (int i = 0; i < Guns.Count; i++)
        {
            Guns[i].Rotate(angle);
        }
    }


    private void FixedUpdate()
    {
        if (!Controllable)
        {
            if (curTarget != null)
            {
                // Only the yaw of the look rotation is used; pitch and roll toward the target are
                // dropped.
                Quaternion targetRot = Quaternion.LookRotation(curTarget.position - transform.position);
                var targetAngles = targetRot.eulerAngles;
                float angle = targetAngles.y;

                EventManager_OnCameraYawChanged(angle);
            }
        }
    }

    private void AutomaticFireOnTarget(Transform target)
    {
        // A null target clears curTarget and fires nothing.
        curTarget = target;
        if (target != null)
            FireCommand();
    }

    private void FireCommand()
    {
        if (curTarget != null)
        {
            Vector3 targetPos = curTarget.position;
            if (difficulty == DifficultyType.Normal)
            {
                targetPos = GetProjectedPosition();
            }

            // GetProjectedPosition returns Vector3.zero for targets without EnemyTankAI, so a zero
            // result falls back to the raw target position.
            targetPos = targetPos == Vector3.zero ? curTarget.position : targetPos;
            // Aims 1.5 units above the target point.
            FireOnTarget(targetPos + Vector3.up * 1.5f, 0f, curTarget);
        }
        else
        {
            // With no target, this raycasts from the stored screen position against FireLayer. A
            // hit aims at the collider's parent, and a miss fires 1000 units along the ray from
            // this object's position.
            Ray targetRay = Camera.main.ScreenPointToRay(screenPos);
            RaycastHit targetRayHit;
            if (Physics.Raycast(targetRay, out targetRayHit, Mathf.Infinity, FireLayer))
                FireOnTarget(targetRayHit.point, targetRayHit.distance, targetRayHit.collider.transform.parent);
            else
                OnFireCommand(transform.position + targetRay.direction * 1000, null);
        }
    }

    private void FireOnTarget(Vector3 position, float distance, Transform target)
    {
        OnFireCommand(position, target);
    }


    private Vector3 GetProjectedPosition()
    {
        EnemyTankAI curTargetTank = curTarget.GetComponent<EnemyTankAI>();
        if (curTargetTank == null)
        {
            return Vector3.zero;
        }
        Vector3 curTargetDirection = curTarget.transform.forward;
        float targetSpeed = curTargetTank.VehicleController.speed;

        float distance = Vector3.Distance(curTarget.transform.position, transform.position);
        float fireVelocity = 150;
        // Lead time assumes a projectile speed of 150 units per second: at 300 units away the eta
        // is 2, so a target moving at speed 10 is led by 10 × 2 × 1.5 = 30 units along its forward
        // axis.
        float eta = distance / fireVelocity;

        Vector3 projectedPos = curTarget.transform.position + (targetSpeed * eta * 1.5f * curTargetDirection);
        return projectedPos;
    }

    public override void Attack(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        base.Attack(targetPosition, target, noSpread);
    }

    protected override void OnGunFired()
    {
        base.OnGunFired();

        if (Controllable)
        {
            // Only the controllable instance reports its fire rate to EventManager.
            EventManager.GunsFired(fireRate);
        }
    }

    protected override GameObject SpawnProjectile()
    {
        // Projectiles come from EventManager and are placed on the "PlayerFire" layer.
        GameObject go = EventManager.RequestSpawnProjectile(shell);
        SetLayer(go);

        return go;
    }

    protected override void SetLayer(GameObject go)
    {
        UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("PlayerFire"));
    }
}
