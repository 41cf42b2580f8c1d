/*
 * Keeps hit points between 0 and StartHealth. Enabling the component refills them. Damage lowers
 * them, and the first drop to 0 calls Death, whose base version marks the object dead and raises
 * OnDeath. Further damage is ignored until ResetHealth runs again. Subclasses react through
 * OnHealthChanged, which every change calls, and by overriding Death.
 */
using System;
using UnityEngine;

/// <summary>
/// Hit points of a ship or building; Death runs once when they reach 0.
/// </summary>
public class Health : MonoBehaviour
{
    public float StartHealth = 100;
    public Action destroyed;
    public event Action OnDeath;

    protected float currentHealth;
    protected bool hasDied;

    public float CurrentHealth
    {
        get { return currentHealth; }
    }

    protected virtual void OnEnable()
    {
        ResetHealth();
    }

    public void ResetHealth()
    {
        currentHealth = StartHealth;
        hasDied = false;
        OnHealthChanged();
    }

    /// <summary>
    /// Adds health up to StartHealth.
    /// </summary>
    public void RecoverHealth(float amount)
    {
        currentHealth = Mathf.Min(currentHealth + amount, StartHealth);
        OnHealthChanged();
    }

    public void TakeDamage(float damage)
    {
        if (hasDied)
        {
            return;
        }

        // Overkill clamps to 0: 30 damage against 10 health leaves 0, not -20.
        currentHealth = Mathf.Max(currentHealth - damage, 0);
        OnHealthChanged();
        if (currentHealth <= 0)
        {
            Death();
        }
    }

    protected virtual void OnHealthChanged()
    {
    }

    protected virtual void Death()
    {
        hasDied = true;
        OnDeathCallBack();
    }

    protected void OnDeathCallBack()
    {
        if (OnDeath != null)
        {
            OnDeath();
        }
    }
}
