/*
 * Turns EventManager's special-click and special-used notifications into inspector UnityEvents
 * that carry the SpecialType, while the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class PowerUpsEvent : MonoBehaviour
{
    /// <summary>
    /// A concrete non-generic subclass lets Unity serialize and show an event with a SpecialType
    /// argument.
    /// </summary>
    [System.Serializable]
    public class SpecialUnityEvent : UnityEvent<SpecialType> { }

    public SpecialUnityEvent OnUse;
    public SpecialUnityEvent OnClick;

    private void OnEnable()
    {
        EventManager.OnSpecialClick += OnSpecialClicked;
        EventManager.OnSpecialUsed += OnSpecialUsed;
    }

    private void OnDisable()
    {
        EventManager.OnSpecialClick -= OnSpecialClicked;
        EventManager.OnSpecialUsed -= OnSpecialUsed;
    }

    void OnSpecialUsed(SpecialType item, int amount)
    {
        // Fires only when amount is above zero, so a zero or negative amount raises nothing. The
        // amount itself is not passed on.
        if (amount > 0 && OnUse != null)
        {
            OnUse.Invoke(item);
        }
    }

    void OnSpecialClicked(SpecialType item, int amount)
    {
        if (amount > 0 && OnClick != null)
        {
            OnClick.Invoke(item);
        }
    }
}
