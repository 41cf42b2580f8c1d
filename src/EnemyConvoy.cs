/*
 * Enemy tank that always spawns the "ConvoyTruck" model, ignoring the ID it is given, and places
 * it on the "Enemy" layer.
 */
using UnityEngine;
using WelbeVel.Utility;

public class EnemyConvoy : EnemyTankAI
{
    protected override void SetShipLayer(GameObject go)
    {
        WelbeVel.Utility.UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("Enemy"));
    }

    public override void SpawnShip(string ID)
    {
        base.SpawnShip("ConvoyTruck");
    }
}
