/*
 * Action that steers the aircraft toward Target on each update. It turns while the angle exceeds
 * 10 degrees and flies straight otherwise, fails when Target is empty, and keeps running
 * otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/AirCraft/Movement")]
public class TurnToTarget : Action {

    public SharedTransform Target = null;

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

        var angle = Vector3.Angle(gameObject.transform.forward, (Target.Value.position - transform.position));
        var right = Vector3.Cross(gameObject.transform.forward, (Target.Value.position - transform.position));

        if(angle > 10)
        {
            // A negative y of forward × direction means the target is on the left: forward +z and
            // a target at -x give y = -1.
            if (right.y < 0)
            {
                craft.TurnLeft();
            }
            else
            {
                craft.TurnRight();
            }

        }
        else
        {
            craft.HeadForward();
        }


        return TaskStatus.Running;
    }
}
