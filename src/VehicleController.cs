using UnityEngine;
using UnityEngine.AI;

namespace ZenmerexGames.ShipSystem
{
    /// <summary>
    /// Drives a vehicle: measures its current speed and hands the top speed to its NavMeshAgent.
    /// </summary>
    public class VehicleController : MonoBehaviour
    {
        public float speed;
        public float MaxSpeed;

        private Vector3 lastPosition;

        private void Start()
        {
            lastPosition = transform.position;
        }

        private void Update()
        {
            speed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime;
            lastPosition = transform.position;
        }

        public void PassVehicleSpeed(float topSpeed)
        {
            MaxSpeed = topSpeed;
            var agent = GetComponentInChildren<NavMeshAgent>();
            if (agent != null)
            {
                agent.speed = topSpeed;
            }
        }
    }
}
