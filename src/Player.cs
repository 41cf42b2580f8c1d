using ZenmerexGames.ShipSystem;

namespace ZenmerexGames
{
    /// <summary>
    /// The player's ship: registers as the player and spawns ShipID.
    /// </summary>
    public class Player : CharacterShip
    {
        public string ShipID;

        public VehicleController Controller
        {
            get { return setVehicleStats; }
        }

        protected override void Start()
        {
            base.Start();
            EventManager.RegisterPlayer(transform);
            SpawnShip(ShipID);
        }
    }
}
