/*
 * Action that speeds the aircraft up, or slows it down within DistanceToDeAccelerate of Target
 * unless ForceThrottle is set. It keeps running and fails when Target is empty.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Movement")]
public class Throttle : Action {

    public SharedTransform Target = null;
    public float DistanceToDeAccelerate;
    public SharedBool ForceThrottle;

    AirCraftController craft;

    public override void OnAwake()
    {
        craft = gameObject.GetComponent<AirCraftController>();
    }

	public override TaskStatus OnUpdate()
    {
        if (Target.Value == null)
        {
            return TaskStatus.Failure;
        }
        var distance = (Target.Value.position - transform.position);

        // Compares squared lengths: with a distance of 20, a target 15 away gives 225 < 400, so
        // the craft slows.
        if (!ForceThrottle.Value && distance.sqrMagnitude < DistanceToDeAccelerate * DistanceToDeAccelerate)
        {
            craft.DeAccelerate();
        }
        else
        {
            craft.Accelerate();
        }


        return TaskStatus.Running;
    }
}
