using System;
using UnityEngine;

public class Death : MonoBehaviour
{
    /// <summary>
    /// Called externaly as the main driver of destruction of a ship.
    /// </summary>
    /// <param name="cb"></param>
    public void DoDeath(Action cb)
    {
        // Store the callback before DoDeath, since subclasses call Complete to invoke it.
        callback = cb;
        DoDeath();
    }

    private Action callback;

    protected virtual void DoDeath()
    {
        Complete();
    }

    protected virtual void Complete()
    {
        if (callback != null)
        {
            callback();
        }
        // Cleared after use so each callback fires at most once.
        callback = null;
    }
}
