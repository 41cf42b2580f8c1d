/*
 * Runs a mission unattended. It builds the scene, hooks game events to console output and
 * analytics, then steps up to 1500 frames. Before each frame it raises fire input, attack orders
 * and one torpedo use; after it, it reports bomb runs and status. An enemy kill completes the
 * mission and a player death fails it; either one sets missionOver and ends the loop early.
 */
using System;
using UnityEngine;
using WelbeVel.Analytics;

/// <summary>
/// The start: does the engine's part (the scene, the frames, the user's input and the enemy tree's
/// attack events) and prints what the game's own code did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.Essentials();
        var player = GameScene.Player(Vector3.zero);
        var enemy = GameScene.Enemy<EnemyTankAI>(new Vector3(0, 0, 60));
        GameScene.TankTree(enemy.gameObject, player);
        var aircraft = GameScene.Aircraft(new Vector3(0, 30, -120), player.transform);
        var analytics = new GameObject("Analytics").AddComponent<AnalyticsFacilitator>();
        var enemyHealth = enemy.GetComponent<Health>();
        var playerHealth = player.GetComponent<Health>();
        var bombs = aircraft.GetComponent<BombDrop>();

        bool missionOver = false;
        int shots = 0;
        // Counts each OnGunsFired raise and ignores its fire-rate argument.
        EventManager.OnGunsFired += rate => shots++;
        EventManager.OnPlayerHealthChanged += fraction => Console.WriteLine("  player health " + (fraction * 100).ToString("0") + " %");
        EventManager.OnDropPickup += position => Console.WriteLine("  pickup dropped at " + position);
        // Kills become mission results, whose handlers print, report to analytics and set
        // missionOver.
        EventManager.OnPlayerKilled += () => MissionEvents.MissionFail();
        EventManager.OnEnemyKilled += target =>
        {
            Console.WriteLine("  " + target.name + " killed");
            MissionEvents.MissionComplete();
        };
        // This is subscribed before MissionBegin is raised below, so the play event reaches
        // analytics.
        MissionEvents.OnMissionBegin += analytics.SendMissionPlayEvent;
        MissionEvents.OnMissionComplete += () => { Console.WriteLine("Mission complete"); analytics.SendVictoryEvent(); missionOver = true; };
        MissionEvents.OnMissionFail += () => { Console.WriteLine("Mission failed"); analytics.SendDeathEvent(); missionOver = true; };

        Console.WriteLine("Loading mission 2 of campaign 1 on Hard");
        // Campaign 1, mission 2, difficulty 2, which is Hard in DifficultyType's order from Easy 0
        // to Veteran 3.
        Singleton<LoadInScenes>.Instance.LoadMission(1, 2, 2);
        analytics.SendCurrentScenes();
        MissionEvents.MissionBegin();

        // The first frame runs the Start methods before anything reads enemy health or targets the
        // enemy.
        Engine.RunFrame();
        Console.WriteLine("Player and " + enemy.name + " spawned; enemy health " + enemyHealth.CurrentHealth);
        EventManager.TargetChanged(enemy.transform);
        var enemyTree = enemy.GetComponent<BehaviorEventListener>();
        bool bombing = false;

        // Fire input is raised every 10 frames (at most 150 times), an attack order every 50
        // frames while the enemy lives, and the torpedo at frame 100.
        for (int frame = 1; frame <= 1500 && !missionOver; frame++)
        {
            if (frame % 10 == 0)
            {
                EventManager.FireInput();
            }
            if (frame % 50 == 0 && enemyHealth.CurrentHealth > 0)
            {
                enemyTree.ShipAttack(player);
            }
            if (frame == 100)
            {
                Console.WriteLine("  torpedoes away");
                EventManager.SpecialUsed(SpecialType.Torpedo, 1);
                analytics.OnPowerUpEvent(SpecialType.Torpedo);
            }

            Engine.RunFrame();

            // Prints only when IsFiring changes, which marks the start and end of each bomb run.
            if (bombs.IsFiring != bombing)
            {
                bombing = bombs.IsFiring;
                Console.WriteLine(bombing ? "  aircraft drops its bombs" : "  aircraft's bomb run over");
            }
            if (frame % 100 == 0)
            {
                Console.WriteLine("t=" + Time.time.ToString("0.0") + "s: " + shots + " shots fired, enemy health "
                    + enemyHealth.CurrentHealth + ", player health " + playerHealth.CurrentHealth + ", aircraft at " + aircraft.transform.position);
            }
        }

        Console.WriteLine(shots + " shots fired in " + Time.time.ToString("0.0") + " s");
        Console.WriteLine("Analytics sent:");
        foreach (var sent in AnalyticsManager.Sent)
        {
            Console.WriteLine("  " + sent);
        }
    }
}
