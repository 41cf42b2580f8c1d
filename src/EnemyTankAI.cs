/*
 * Exposes the protected setVehicleStats field as a read-only VehicleController property.
 */
using ZenmerexGames.ShipSystem;

public class EnemyTankAI : Enemy
{
    public VehicleController VehicleController
    {
        get { return setVehicleStats; }
    }
}
