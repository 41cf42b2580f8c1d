/*
 * Behavior tree action that passes Target to Use on the game object's IFireLoad, which it finds
 * once at wake-up. It succeeds after the call and fails when there is no such component.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Weaponry")]
public class AirCraftFire : Action {

    IFireLoad fireLoad;

    public SharedTransform Target = null;

    public override void OnAwake()
    {
        fireLoad = gameObject.GetComponent<IFireLoad>();
    }

	public override TaskStatus OnUpdate()
    {

        if (fireLoad != null)
        {
            fireLoad.Use(Target.Value);
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
