using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires one homing missile per use at the target, with damage taken from the air strike special.
/// </summary>
public class HomingMissileDrop : BombDrop
{
    float damage = 0;
    protected override void Awake()
    {
        // Awake replaces any Bomb set in the inspector with the homing missile shell.
        Bomb = Singleton<Database>.Instance.GetProjectile(ProjectileType.HomingMissile).Shell;
        damage = EventManager.RequestSpecialDamage(SpecialType.Airstrike);
    }

    protected override IEnumerator FireAway(Transform target)
    {
        // isFiring is set here and not cleared in this override.
        isFiring = true;
        Attack(target);
        StartCoroutine(Reload());
        yield return null;
    }


    public virtual void Attack(Transform target)
    {
        var p = EventManager.RequestSpawnProjectile(Bomb);
        p.transform.position = transform.position;

        var proj = p.GetComponent<HomingAirstrike>();
        // target must be non-null here, since its position is read.
        proj.SetProjectile(target, target.position, damage, true, null);
    }
}
