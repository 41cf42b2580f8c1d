/*
 * Lets components signal each other without references: each gameplay signal is a static event
 * with a matching static raiser, and other objects subscribe to the ones they need. Besides
 * signals, it keeps shared state: the enemy and ally registries and the registered player. It also
 * answers requests for the player, projectile copies, the difficulty modifier and a special's
 * damage. Registration must come before use: RequestPlayer returns null before RegisterPlayer, and
 * EnemyDetection sees only enemies passed to RegisterEnemy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static hub for gameplay signals and requests; each raiser checks for subscribers first, so
/// raising with none attached does nothing.
/// </summary>
public class EventManager
{
    /// <summary>
    /// Delegate shapes for the events below, taking no, one or two arguments.
    /// </summary>
    public delegate void Event();
    public delegate void GenericDelegate<T>(T item);
    public delegate void GenericDoubleDelegate<T, Y>(T item1, Y item2);

    /// <summary>
    /// Every event is static, so subscribers stay attached across scenes until they remove
    /// themselves.
    /// </summary>
    public static event GenericDelegate<float> OnCameraPitchChanged;
    public static event GenericDelegate<float> OnCameraYawChanged;
    public static event Event OnFireInput;
    public static event GenericDoubleDelegate<PickupType, float> OnPickup;
    public static event GenericDelegate<Transform> OnRegisterPlayer;
    public static event GenericDoubleDelegate<SpecialType, int> OnSpecialClick;
    public static event GenericDoubleDelegate<SpecialType, int> OnSpecialUsed;
    public static event GenericDelegate<Transform> OnTargetChanged;
    public static event GenericDelegate<Transform> OnTargetLocked;
    public static event GenericDelegate<int> OnWaveClear;
    public static event GenericDelegate<int> OnWaveFailed;
    public static event Event OnWaveClearAnimationFinished;
    public static event Event OnWaveFailAnimationFinished;

    /// <summary>
    /// Gameplay outcomes; Program turns OnEnemyKilled and OnPlayerKilled into mission results.
    /// </summary>
    public static event GenericDelegate<Vector3> OnDropPickup;
    public static event GenericDelegate<Transform> OnEnemyKilled;
    public static event GenericDelegate<float> OnGunsFired;
    public static event GenericDelegate<float> OnPlayerHealthChanged;
    public static event Event OnPlayerKilled;
    public static event GenericDelegate<Vector2> OnTargettingPositionChanged;

    /// <summary>
    /// Registered enemies and allies, read by EnemyDetection; a destroyed entry reads as null.
    /// </summary>
    public static List<Transform> Enemies = new List<Transform>();
    /// <summary>
    /// Allies are only ever added here; nothing in this class removes them.
    /// </summary>
    public static List<Transform> Allies = new List<Transform>();

    /// <summary>
    /// Set by RegisterPlayer; RequestPlayer returns null until then.
    /// </summary>
    private static Transform player;

    public static void CameraPitchChanged(float pitch)
    {
        if (OnCameraPitchChanged != null)
            OnCameraPitchChanged(pitch);
    }

    public static void CameraYawChanged(float yaw)
    {
        if (OnCameraYawChanged != null)
            OnCameraYawChanged(yaw);
    }

    public static void FireInput()
    {
        if (OnFireInput != null)
            OnFireInput();
    }

    public static void Pickup(PickupType pickup, float value)
    {
        if (OnPickup != null)
            OnPickup(pickup, value);
    }

    public static void SpecialClick(SpecialType special, int amount)
    {
        if (OnSpecialClick != null)
            OnSpecialClick(special, amount);
    }

    /// <summary>
    /// Only passes the type and amount on; Program raises it for the torpedo with amount 1.
    /// </summary>
    public static void SpecialUsed(SpecialType special, int amount)
    {
        if (OnSpecialUsed != null)
            OnSpecialUsed(special, amount);
    }

    public static void TargetChanged(Transform target)
    {
        if (OnTargetChanged != null)
            OnTargetChanged(target);
    }

    public static void TargetLocked(Transform target)
    {
        if (OnTargetLocked != null)
            OnTargetLocked(target);
    }

    public static void WaveClear(int wave)
    {
        if (OnWaveClear != null)
            OnWaveClear(wave);
    }

    public static void WaveFailed(int wave)
    {
        if (OnWaveFailed != null)
            OnWaveFailed(wave);
    }

    public static void WaveClearAnimationFinished()
    {
        if (OnWaveClearAnimationFinished != null)
            OnWaveClearAnimationFinished();
    }

    public static void WaveFailAnimationFinished()
    {
        if (OnWaveFailAnimationFinished != null)
            OnWaveFailAnimationFinished();
    }

    public static void DropPickup(Vector3 position)
    {
        if (OnDropPickup != null)
            OnDropPickup(position);
    }

    /// <summary>
    /// Drops the enemy from the registry before telling listeners.
    /// </summary>
    public static void EnemyKilled(Transform enemy)
    {
        // List.Remove drops only the first occurrence and does nothing for an enemy that is not
        // listed.
        Enemies.Remove(enemy);
        if (OnEnemyKilled != null)
            OnEnemyKilled(enemy);
    }

    public static void GunsFired(float fireRate)
    {
        if (OnGunsFired != null)
            OnGunsFired(fireRate);
    }

    public static void PlayerHealthChanged(float fraction)
    {
        // The fraction is passed on unchanged; Program prints it times 100 as a percentage.
        if (OnPlayerHealthChanged != null)
            OnPlayerHealthChanged(fraction);
    }

    public static void PlayerKilled()
    {
        if (OnPlayerKilled != null)
            OnPlayerKilled();
    }

    public static void TargettingPositionChanged(Vector2 screenPosition)
    {
        if (OnTargettingPositionChanged != null)
            OnTargettingPositionChanged(screenPosition);
    }

    public static void RegisterEnemy(Transform enemy)
    {
        // Duplicates are allowed, so an enemy registered twice needs two EnemyKilled calls to
        // leave the list.
        Enemies.Add(enemy);
    }

    public static void RegisterAlly(Transform ally)
    {
        Allies.Add(ally);
    }

    public static void RegisterPlayer(Transform playerTransform)
    {
        // The player is stored before the event is raised, so a handler can already call
        // RequestPlayer.
        player = playerTransform;
        if (OnRegisterPlayer != null)
            OnRegisterPlayer(playerTransform);
    }

    public static Transform RequestPlayer()
    {
        return player;
    }

    public static GameObject RequestSpawnProjectile(GameObject shell)
    {
        // Each request instantiates a fresh copy of the given prefab.
        return Object.Instantiate(shell);
    }

    /// <summary>
    /// Stats modifier of the loaded difficulty: 1 on Easy, 2.5 on Veteran, 1 without LoadInScenes.
    /// </summary>
    public static float RequestDifficulty()
    {
        var loader = Singleton<LoadInScenes>.Instance;
        // Difficulty 2 (Hard) gives 1 + 0.5 × 2 = 2.
        return loader == null ? 1 : 1 + 0.5f * loader.Difficulty;
    }

    /// <summary>
    /// Damage of the loaded special of that type, 0 when none is loaded.
    /// </summary>
    public static float RequestSpecialDamage(SpecialType type)
    {
        // FindObjectsOfType returns only active objects, and the first special of the type it
        // finds wins.
        foreach (var special in Object.FindObjectsOfType<SpecialFireable>())
        {
            if (special.SpecialPowerType == type)
                return special.Damage;
        }
        return 0;
    }

    /// <summary>
    /// The callback gets every screen position the targetting raises from now on.
    /// </summary>
    public static void RequestTargettingPosition(GenericDelegate<Vector2> callback)
    {
        // The callback stays subscribed until it is removed from OnTargettingPositionChanged with
        // -=.
        OnTargettingPositionChanged += callback;
    }
}
