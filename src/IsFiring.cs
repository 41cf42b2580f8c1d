/*
 * Condition that succeeds while the game object's IFireLoad is firing. The object must have one,
 * because OnUpdate reads it without a null check.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Weaponry")]
public class IsFiring : Conditional
{

    IFireLoad fireLoad;

    public override void OnAwake()
    {
        fireLoad = gameObject.GetComponent<IFireLoad>();
    }

    public override TaskStatus OnUpdate()
    {
        return fireLoad.IsFiring ? TaskStatus.Success : TaskStatus.Failure;
    }
}
