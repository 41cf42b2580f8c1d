/*
 * Enemy variant that registers as an ally rather than an enemy before spawning its TankType model,
 * which it places on the "Ally" layer.
 */
using UnityEngine;
using WelbeVel.Utility;

public class AllyShip : Enemy
{
    protected override void Start()
    {
        EventManager.RegisterAlly(transform);
        SpawnShip(TankType.ToString());
    }

    protected override void SetShipLayer(GameObject go)
    {
        WelbeVel.Utility.UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("Ally"));
    }
}
