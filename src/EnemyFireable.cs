/*
 * Enemy weapon mount that fires whenever its behavior agent raises an attack event. OnEnable hooks
 * FireCommand to the agent's OnShipAttack and raises the stored difficulty to the scene's
 * difficulty when the scene's is higher. On Hard or Veteran it also listens for player
 * registration so the Player can be cached. FireCommand aims at a predicted lead point when the
 * target is the player, and at the target's own position otherwise. OnFireCommand fires through
 * the base class and turns each gun to the aim point's yaw. The lock, rotation and hit checks ask
 * every gun and return true only when all of them succeed.
 */
using System;
using Object = UnityEngine.Object;

using BehaviorDesigner.Runtime;

using UnityEngine;
using UnityEngine.Events;

using ZenmerexGames;
using ZenmerexGames.ShipSystem;
using ZenmerexGames.Utility;

public class EnemyFireable : Fireable {
    public BehaviorEventListener BehaviorAgent;
    /// <summary>
    /// OnEnable only ever raises this value. A higher value given to SetDifficulty before enabling
    /// is kept.
    /// </summary>
    private DifficultyType difficulty;
    private Player player;
    /// <summary>
    /// Starting at -10, projectTime + 1 is below any Time.time, so the early return in
    /// GetProjectedPosition is taken only for Easy.
    /// </summary>
    private float projectTime = -10f;

    /// <summary>
    /// Last computed lead point. It stays Vector3.zero until a projection is made, and FireCommand
    /// treats zero as having no projection.
    /// </summary>
    private Vector3 projectedPosition = Vector3.zero;

    private void OnEnable() {
        //Find Behavior
        if(!BehaviorAgent) {
            BehaviorAgent = GetComponentInChildren<BehaviorEventListener>();
        }

        if(BehaviorAgent != null) {
            BehaviorAgent.OnShipAttack += FireCommand;
        } else {
            Debug.LogError("Behaviour agent cannot be found!");
        }

        // The scene's difficulty is stored as a number and cast here to DifficultyType.
        DifficultyType sceneDifficulty = (DifficultyType)Singleton<LoadInScenes>.Instance.Difficulty;
        //Only update difficulty if the scene difficulty is higher than current difficulty
        if(sceneDifficulty > difficulty) {
            difficulty = sceneDifficulty;
        }

        // Only Hard and Veteran subscribe. On other difficulties, GetProjectedPosition finds the
        // player by tag instead.
        switch(difficulty) {
            case DifficultyType.Hard:
            case DifficultyType.Veteran:
                EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
            break;
        }
    }

    private void OnDisable() {
        if(BehaviorAgent != null) {
            BehaviorAgent.OnShipAttack -= FireCommand;
        }
        // Repeats OnEnable's switch so that the same handler is removed.
        switch(difficulty) {
            case DifficultyType.Hard:
            case DifficultyType.Veteran:
                EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
            break;
        }
    }


    /// <summary>
    /// This must be called before OnEnable to affect the subscription. OnEnable replaces the value
    /// only with a higher scene difficulty.
    /// </summary>
    public void SetDifficulty(DifficultyType type) {
        difficulty = type;
    }

    protected override void Start() {
        base.Start();
    }

    private void EventManager_OnRegisterPlayer(Transform item) {
        // Caches the player for GetProjectedPosition so it can skip the tag lookup.
        player = item.GetComponent<Player>();
    }

    protected override GameObject SpawnProjectile() {
        GameObject proj = EventManager.RequestSpawnProjectile(shell);
        SetLayer(proj);
        return proj;
    }

    protected override void SetLayer(GameObject go) {
        // Puts the projectile and all of its children on the EnemyFire layer.
        go.SetLayerRecursively(LayerMask.NameToLayer("EnemyFire"));
    }

    private void FireCommand(Transform target) {
        // On Easy, a player target gets projectedPosition, which is still Vector3.zero, so the
        // next line falls back to target.position.
        Vector3 pos = target.CompareTag("Player") ? GetProjectedPosition(difficulty) : target.position;
        // Aims at pos, the player's projection or the target's own position; the target position
        // is used while no projection has been computed.
        OnFireCommand(pos != Vector3.zero ? pos : target.position);
    }

    /// <summary>
    /// Gets the projected position.
    /// </summary>
    private Vector3 GetProjectedPosition(DifficultyType type) {
        //Only calculate if type is higher than easy and projecttime is correct
        if(type == DifficultyType.Easy || projectTime + 1f > Time.time) {
            return projectedPosition;
        }

        //Check if there is a player
        if(player == null) {
            // Fallback when no registration event has supplied the player yet.
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }

        if(player == null) {
            return projectedPosition;
        }

        //Calculate target position
        var targetDir = player.transform.forward;
        var speed = player.Controller.speed;

        //Calculate Time
        float dist = Vector3.Distance(player.transform.position, transform.position);
        float fireVelocity = 150f;
        // Flight time at a fixed speed of 150. At a distance of 300 this gives t = 2 s.
        float t = dist / fireVelocity;

        // The lead is 1.5 times the distance covered in t. Example: speed 20 and t 2 put the point
        // 60 units ahead along the player's forward.
        projectedPosition = player.transform.position + speed * t * 1.5f * targetDir;
        return projectedPosition;
    }

    protected override void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false) {
        // Always passes a null target and noSpread false, whatever the caller gave.
        base.OnFireCommand(targetPosition, null, false);

        float yAngle = Quaternion.LookRotation(targetPosition - transform.position).eulerAngles.y;

        for(int i = 0; i < Guns.Count; i++) {
            Guns[i].Rotate(yAngle);
        }
    }


    /// <summary>
    /// Locks on target.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <returns><c>true</c>, if on target can be hit, <c>false</c> otherwise.</returns>
    public bool LockOnTarget(Transform target) {
        // Every gun is asked even after one fails, so each one still gets its lock. With no guns
        // the result is true.
        bool canTargetHit = true;
        for(int i = 0; i < Guns.Count; i++) {
            var gun = Guns[i];
            bool lockOnTarget = gun.LockOnTarget(target);
            if(!lockOnTarget) {
                canTargetHit = false;
            }
        }
        return canTargetHit;
    }

    /// <summary>
    /// Every gun receives the rotation. The result is false if any gun is not yet facing it.
    /// </summary>
    public bool SetGunRotation(Quaternion rotation, bool localRotation = false) {
        bool canHit = true;
        for(int i = 0; i < Guns.Count; i++) {
            var gun = Guns[i];
            bool targetHit = gun.Rotate(rotation, localRotation);
            if(!targetHit) {
                canHit = false;
            }
        }
        return canHit;
    }

    /// <summary>
    /// Each gun casts its own ray. With no guns the result is true.
    /// </summary>
    public bool CanHitTarget(Transform target, LayerMask layerMask) {
        bool canHit = true;
        for(int i = 0; i < Guns.Count; i++) {
            var gun = Guns[i];
            bool targetCanbeHit = gun.CanHitTarget(target, layerMask);
            if(!targetCanbeHit) {
                canHit = false;
            }
        }
        return canHit;
    }
}
