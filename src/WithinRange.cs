/*
 * Condition that succeeds when Target is strictly closer than Distance, comparing squared lengths.
 * DiscardY ignores the height difference, and an empty Target fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

[TaskCategory("WarShip/Basic")]
public class WithinRange : Conditional {

    public SharedTransform Target;
    public float Distance;
    public bool DiscardY;

    public override TaskStatus OnUpdate()
    {

        if(Target.Value != null)
        {
            var v = (Target.Value.position - transform.position);
            v.y = DiscardY ? 0 : v.y;
            return v.sqrMagnitude < Distance * Distance ? TaskStatus.Success : TaskStatus.Failure;
        }
        return TaskStatus.Failure;
    }
}
