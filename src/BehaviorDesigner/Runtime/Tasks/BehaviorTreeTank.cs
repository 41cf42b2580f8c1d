/*
 * Behavior tree reference that exposes shared variables for targets, player, waypoint, speed and
 * move radius as fields.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Behavior Tree Reference for enemy wanderer.")]
    [TaskIcon("BehaviorTreeReferenceIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53")]
    public class BehaviorTreeTank : BehaviorReference
    {

        public SharedGameObject Target;
        public SharedGameObject AttackTarget;
        public SharedGameObject Player;
        public SharedGameObjectList Targets;
        public SharedGameObject WayPoint;
        public SharedBool TargetInSight;
        public SharedFloat Speed;
        public SharedFloat rotationSpeed;
        public SharedInt MoveRadius;

        /// <summary>
        /// Left empty so that the base wake-up work runs in OnStart instead.
        /// </summary>
        public override void OnAwake()
        {
            
       
        }

        public override void OnStart()
        {
            // Runs the base OnAwake before base.OnStart on each start.
            base.OnAwake();
            base.OnStart();
        }
    }
}
