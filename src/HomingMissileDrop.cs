/*
 * Fires one homing missile per use instead of a bomb burst. Awake takes the prefab from the
 * Database and the damage from the airstrike setting. FireAway launches once and then reloads, so
 * Amount and Frequency are not read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomingMissileDrop : BombDrop
{
    float damage = 0;
    protected override void Awake()
    {
        Bomb = Singleton<Database>.Instance.GetProjectile(ProjectileType.HomingMissile).Shell;
        damage = EventManager.RequestSpecialDamage(SpecialType.Airstrike);
    }

    protected override IEnumerator FireAway(Transform target)
    {
        // isFiring is set while the missile is launched and cleared once it is away.
        isFiring = true;
        Attack(target);
        isFiring = false;
        StartCoroutine(Reload());
        yield return null;
    }


    public virtual void Attack(Transform target)
    {
        var p = EventManager.RequestSpawnProjectile(Bomb);
        p.transform.position = transform.position;

        var proj = p.GetComponent<HomingAirstrike>();
        // Aims at the target's position at launch time. The spawned object must carry a
        // HomingAirstrike.
        proj.SetProjectile(target, target.position, damage, true, null);
    }
}
