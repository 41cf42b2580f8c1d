using UnityEngine;

namespace ZenmerexGames.ShipSystem
{
    /// <summary>
    /// Animates a tank's tracks; death switches it off.
    /// </summary>
    public class TrackMovement : MonoBehaviour
    {
    }
}
