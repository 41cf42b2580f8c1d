/*
 * Behavior tree reference for a wanderer that only declares fields: shared variables for target,
 * speeds, agents, distances and tag matching, plus a Difficulty value.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Behavior Tree Reference for enemy wanderer.")]
    [TaskIcon("BehaviorTreeReferenceIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53")]
    public class BehaviorTreeWanderer : BehaviorReference
    {
        /// <summary>
        /// The tooltip names 0, 1 and 2, but this class itself never reads the value.
        /// </summary>
        [Tooltip("set how fast the enemy reacts. 0 easy, 1 medium , 2 hard")]
        public int Difficulty = 0;
        public SharedGameObject Target;
        public SharedFloat Speed;
        public SharedFloat rotationSpeed;
        public SharedGameObjectList setAgents;
        public SharedFloat moveDistance;
        public SharedFloat stopDistance;
        public SharedString targetTag;
        public SharedBool useTag;
        public SharedBool useTagAndTarget;
    }
}
