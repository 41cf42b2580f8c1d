using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

/// <summary>
/// Fires the attached IFireLoad at Target; fails when the GameObject has no IFireLoad.
/// </summary>
[TaskCategory("WarShip/AirCraft/Weaponry")]
public class AirCraftFire : Action {

    IFireLoad fl;

    public SharedTransform Target = null;

    public override void OnAwake()
    {
        fl = gameObject.GetComponent<IFireLoad>();
    }

	public override TaskStatus OnUpdate()
    {

        if (fl != null)
        {
            // Success only means the request was made; Use ignores it while firing or reloading.
            fl.Use(Target.Value);
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
