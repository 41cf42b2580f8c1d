/*
 * Ground weapon that fires on its own. Start adds a child trigger sphere on the PlayerTriggers
 * layer, with radius equal to range, and an EnemyDetection whose FireOnEnemy event fires at the
 * detected transform. OnEnable and OnDisable add and remove that listener. Each shot turns every
 * gun toward the target's yaw.
 */
using UnityEngine;
using UnityEngine.Events;

public class GroundFireable : Fireable {

    protected override void Start() {
        //Add detection collider
        base.Start();
        GameObject go = new GameObject();
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.layer = LayerMask.NameToLayer("PlayerTriggers");
        // The name ends with the slot type, so each slot's detector is distinct.
        go.name = "EnemyDetection" + SlotType;
        SphereCollider col = go.AddComponent<SphereCollider>();
        // The trigger's size equals the weapon's range.
        col.radius = range;
        col.isTrigger = true;
        //Add Componenet detection
        EnemyDetection detection = go.AddComponent<EnemyDetection>();
        detection.FireOnEnemy.AddListener(AutomaticFireOnTarget);
    }

    private void OnEnable() {
        // Start adds the listener the first time; a later enable adds back what OnDisable removed.
        var detection = GetComponentInChildren<EnemyDetection>(true);
        // On the first enable, Start has not yet built the child, so nothing is found here.
        if(detection != null) {
            detection.FireOnEnemy.AddListener(AutomaticFireOnTarget);
        }
    }

    private void OnDisable() {
        var detection = GetComponentInChildren<EnemyDetection>(true);
        detection.FireOnEnemy.RemoveListener(AutomaticFireOnTarget);
    }

    private void AutomaticFireOnTarget(Transform target) {
        if(target != null) {
            OnFireCommand(target.position, target);
        }
    }

    protected override void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false) {
        // Unlike the enemy mount, this passes the target and noSpread through unchanged.
        base.OnFireCommand(targetPosition, target, noSpread);

        float yAngle = Quaternion.LookRotation(targetPosition - transform.position).eulerAngles.y;

        for(int i = 0; i < Guns.Count; i++) {
            Guns[i].Rotate(yAngle);
        }
    }

    protected override GameObject SpawnProjectile() {
        GameObject proj = EventManager.RequestSpawnProjectile(shell);
        // The layer comes from the base class's SetLayer.
        SetLayer(proj);
        return proj;
    }
}
