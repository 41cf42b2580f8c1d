using UnityEngine;

/// <summary>
/// Endless mode; holds the revives that save the player from death.
/// </summary>
public class EndlessManager : MonoBehaviour
{
    public static EndlessManager Instance;

    public int Revives;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Spends one revive and restores the player's health; false when none is left.
    /// </summary>
    public bool CheckRevive()
    {
        if (Revives <= 0)
        {
            return false;
        }

        Revives--;
        EventManager.RequestPlayer().GetComponent<Health>().ResetHealth();
        return true;
    }
}
