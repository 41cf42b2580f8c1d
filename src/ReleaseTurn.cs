/*
 * Action that ends any turn by calling HeadForward on its game object's AirCraftController, and
 * succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Movement")]
public class ReleaseTurn : Action {

    AirCraftController craft;

    public override void OnAwake()
    {
        craft = gameObject.GetComponent<AirCraftController>();
    }

    public override TaskStatus OnUpdate()
    {
        craft.HeadForward();

        return TaskStatus.Success;
    }
}
