using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

/// <summary>
/// Succeeds while the attached IFireLoad is mid-burst; needs an IFireLoad on the GameObject.
/// </summary>
[TaskCategory("WarShip/AirCraft/Weaponry")]
public class IsFiring : Conditional
{

    IFireLoad fl;

    public override void OnAwake()
    {
        fl = gameObject.GetComponent<IFireLoad>();
    }

    public override TaskStatus OnUpdate()
    {
        return fl.IsFiring ? TaskStatus.Success : TaskStatus.Failure;
    }
}
