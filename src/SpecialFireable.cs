/*
 * Fires a special power when EventManager announces a special of the matching SpecialPowerType. A
 * torpedo fires three spread shots ahead along the camera direction, and a missile fires at the
 * object's own position. Projectiles are placed on a layer chosen by the power type.
 */
using UnityEngine;
using WelbeVel.Utility;

public class SpecialFireable : Fireable
{
    [Header("Special Power variables")]
    public SpecialType SpecialPowerType;

    private void OnEnable()
    {
        EventManager.OnSpecialUsed += EventManager_OnSpecialUsed;
        // Default damage until InitializeSpecial sets it from the main gun; this runs on every
        // enable, so re-enabling resets it to 100.
        damage = 100;
    }

    private void OnDisable()
    {
        EventManager.OnSpecialUsed -= EventManager_OnSpecialUsed;
    }

    private void EventManager_OnSpecialUsed(SpecialType type, int amount)
    {
        if (type == SpecialPowerType)
        {
            FireSpecial();
        }
    }

    public void InitializeSpecial(float mainDamage)
    {
        // A torpedo deals 1.5 times the main damage (40 gives 60) and a missile deals 1 times;
        // other types keep their current damage.
        switch (SpecialPowerType)
        {
            case SpecialType.Torpedo:
                damage = mainDamage * 1.5f;
                break;
            case SpecialType.Missile:
                damage = mainDamage * 1f;
                break;
        }
    }

    private void FireSpecial()
    {
        switch (SpecialPowerType)
        {
            case SpecialType.Torpedo:
                var cam = Camera.main.transform;
                var camForward = cam.forward;

                // The camera forward is flattened onto the horizontal plane, so camera pitch does
                // not raise or lower the aim points; the three points lie 750 units ahead, with
                // the outer two offset 50 units to either side along the camera's right.
                Vector3 planeFlat = new Vector3(camForward.x, 0, camForward.z).normalized;

                OnFireCommand(transform.position + (planeFlat * 750 + cam.right * 50), null, true);
                OnFireCommand(transform.position + planeFlat * 750, null, true);
                OnFireCommand(transform.position + planeFlat * 750 - cam.right * 50, null, true);
                break;
            case SpecialType.Missile:
                OnFireCommand(transform.position, null, false);
                break;
        }
    }

    protected override GameObject SpawnProjectile()
    {
        GameObject go = EventManager.RequestSpawnProjectile(shell);
        SetLayer(go);

        return go;
    }

    protected override void SetLayer(GameObject go)
    {
        string layerName = "SpecialPower";
        switch (SpecialPowerType)
        {
            case SpecialType.Torpedo:
                layerName = "SpecialPower";
                break;
            case SpecialType.Airstrike:
                layerName = "SpecialPower";
                break;
            case SpecialType.Missile:
                // Missiles go on the "EnemyDetection" layer, and every other type uses
                // "SpecialPower".
                layerName = "EnemyDetection";
                break;
        }
        UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer(layerName));
    }

    protected override bool CanAttack(Gun gun)
    {
        // Every gun may fire whenever the special is triggered.
        return true;
    }
}
