// Stand-in for Behavior Designer's Movement pack (BehaviorDesigner.Runtime.Tasks.Movement): NavMeshAgent base task.
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public abstract class NavMeshMovement : Action
    {
        public SharedFloat speed = 10;
        public SharedFloat angularSpeed = 120;
        public SharedBool stopOnTaskEnd = true;

        protected NavMeshAgent navMeshAgent;

        public override void OnAwake()
        {
            navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        }

        public override void OnStart()
        {
            if (navMeshAgent != null)
            {
                navMeshAgent.speed = speed.Value;
                navMeshAgent.angularSpeed = angularSpeed.Value;
                navMeshAgent.isStopped = false;
            }
        }

        protected bool SetDestination(Vector3 destination)
        {
            if (navMeshAgent == null)
            {
                return false;
            }
            navMeshAgent.isStopped = false;
            return navMeshAgent.SetDestination(destination);
        }

        protected void Stop()
        {
            if (navMeshAgent != null)
            {
                navMeshAgent.isStopped = true;
                navMeshAgent.ResetPath();
            }
        }

        public override void OnEnd()
        {
            if (stopOnTaskEnd.Value)
            {
                Stop();
            }
        }

        public override void OnReset()
        {
            speed = 10;
            angularSpeed = 120;
            stopOnTaskEnd = true;
        }
    }
}
