using UnityEngine;

/// <summary>
/// A missile that follows its target while the target lives.
/// </summary>
public class HomingAirstrike : Projectile
{
    protected override void Update()
    {
        if (target != null)
        {
            targetPosition = target.position;
        }
        base.Update();
    }
}
