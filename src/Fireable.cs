/*
 * Fires one kind of shell from a group of guns. The shell, damage and fire rate come from the
 * serialized fields or from Initialize. Attack walks the Guns list and skips each gun whose
 * CanAttack rejects the fire rate. For every other gun it spawns a projectile at each fire
 * position through EventManager.RequestSpawnProjectile, hands it the target, aim point, current
 * damage and this Fireable as owner, then tells the gun it fired. IncreaseDamage adds timed boosts
 * to the shared damage value that later shots read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Utility;

/// <summary>
/// A group of guns of one slot that fire the same shell together.
/// </summary>
public class Fireable : MonoBehaviour
{
    public List<Gun> Guns = new List<Gun>();
    public SlotType SlotType;
    public bool Controllable;
    /// <summary>
    /// -1 sets every bit, so by default the mask includes all layers.
    /// </summary>
    public LayerMask FireLayer = -1;

    [SerializeField]
    protected GameObject shell;
    [SerializeField]
    protected float damage;
    [SerializeField]
    protected float fireRate;
    [SerializeField]
    protected float range;

    public float Damage
    {
        get { return damage; }
    }

    public void Initialize(GameObject shell, float damage, float fireRate, float range)
    {
        this.shell = shell;
        this.damage = damage;
        this.fireRate = fireRate;
        this.range = range;
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        Attack(targetPosition, target, noSpread);
    }

    /// <summary>
    /// Every gun that may fire sends a projectile from each of its fire positions.
    /// </summary>
    public virtual void Attack(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        for (int i = 0; i < Guns.Count; i++)
        {
            var gun = Guns[i];
            if (!CanAttack(gun))
            {
                continue;
            }

            for (int f = 0; f < gun.FirePositions.Length; f++)
            {
                GameObject go = SpawnProjectile();
                go.transform.position = gun.FirePositions[f].position;
                go.transform.rotation = gun.FirePositions[f].rotation;
                // Damage is copied into the projectile here, so a boost that ends while the shell
                // is in flight still counts for this shell.
                go.GetComponent<Projectile>().SetProjectile(target, targetPosition, damage, noSpread, this);
            }
            // Fire runs once per gun, not once per fire position: a gun with three fire positions
            // spawns three projectiles but calls Fire once.
            gun.Fire();
            OnGunFired();
        }
    }

    protected virtual bool CanAttack(Gun gun)
    {
        return gun.CanAttack(fireRate);
    }

    protected virtual GameObject SpawnProjectile()
    {
        return EventManager.RequestSpawnProjectile(shell);
    }

    protected virtual void SetLayer(GameObject go)
    {
        UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("PlayerFire"));
    }

    protected virtual void OnGunFired()
    {
    }

    /// <summary>
    /// Adds amount to the damage for the given seconds.
    /// </summary>
    public void IncreaseDamage(float amount, float seconds)
    {
        StartCoroutine(DamageIncrease(amount, seconds));
    }

    private IEnumerator DamageIncrease(float amount, float seconds)
    {
        damage += amount;
        yield return new WaitForSeconds(seconds);
        damage -= amount;
    }
}
