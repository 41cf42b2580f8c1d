/*
 * Configures a convoy truck on the allied side. It spawns the "ConvoyTruck" model whatever ID it
 * is given, registers with EventManager as an ally instead of an enemy, and puts its model on the
 * "Ally" layer. After base setup it reads speed and health from the ship data, and scales health
 * by the difficulty modifier.
 */
using UnityEngine;

public class AllyConvoy : EnemyTankAI
{
    protected override void InitializeShip(ShipObject obj)
    {
        base.InitializeShip(obj);
        shipData = obj.ShipData as EnemyShipData;
        if (shipData != null)
        {
            difficultyModifier = GetDifficultyModifier();
            setVehicleStats.PassVehicleSpeed(shipData.Speed);
            var health = GetComponent<Health>();
            health.StartHealth = shipData.Health * difficultyModifier;
            health.ResetHealth();
        }
    }

    public override void SpawnShip(string ID)
    {
        base.SpawnShip("ConvoyTruck");
    }

    protected override void Register()
    {
        EventManager.RegisterAlly(transform);
    }

    protected override void SetShipLayer(GameObject go)
    {
        WelbeVel.Utility.UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("Ally"));
    }
}
