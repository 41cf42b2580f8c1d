/*
 * Turns NavMeshAgent guidance into vehicle-style control values. Each frame, Navigation converts
 * the agent's desired velocity into local space and derives steering, throttle and brake inputs,
 * along with smoothed speed and rotation. FixedUpdate is overridden to do nothing.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyShip : CharacterShip
{
    public NavMeshAgent Navigator;
    public float shipSteeringInput;
    public float shipThrottleInput;
    public float shipBrakeInput;

    protected override void Start()
    {
        base.Start();
        Navigator.speed = Speed;
    }

    protected override void Update()
    {
        base.Update();

        Navigation();
        // Keeps the agent at its parent's origin after each navigation step.
        Navigator.transform.localPosition = Vector3.zero;
        Debug.Log(Navigator.velocity);
    }

    protected override void FixedUpdate()
    {
    }

    protected override void Navigation()
    {
        var desiredLocalVelocity = transform.InverseTransformDirection(Navigator.desiredVelocity);

        float speedSetting = desiredLocalVelocity.z;

        if (speedSetting != currentSpeed)
        {
            currentSpeed = Mathf.Lerp(currentSpeed, speedSetting, Time.deltaTime * Acceleration);
        }

        shipThrottleInput = 0;
        shipBrakeInput = 0;
        // Local x is sideways and z is forward. Velocity (4, 6) gives steering 0.4 and throttle
        // clamp(6 - 4) = 1, while (0.2, -0.5) gives brake 0.3.
        shipSteeringInput = Mathf.Clamp(desiredLocalVelocity.x / 10, -1, 1);
        if (desiredLocalVelocity.z > 0)
        {
            shipThrottleInput = Mathf.Clamp(Mathf.Abs(desiredLocalVelocity.z) - Mathf.Abs(desiredLocalVelocity.x), 0, 1);
        }
        else
        {
            shipBrakeInput = Mathf.Clamp(Mathf.Abs(desiredLocalVelocity.z) - Mathf.Abs(desiredLocalVelocity.x), 0, 1);
        }

        if (desiredLocalVelocity.x != currentRotation)
        {
            currentRotation = Mathf.Lerp(currentRotation, desiredLocalVelocity.x, Time.deltaTime * RotationSpeed);
        }
    }
}
