/*
 * Flies the object by moving its transform directly on each physics step. FixedUpdate lets Turn
 * steer toward currentDirection, then adds the forward vector to currentVelocity, scales it by
 * Throttle, caps it at MaxVelocity and moves the position. The public methods only store a
 * direction for later steps or clamp Throttle. After HeadUp, a DOTween rotation takes over.
 */
using UnityEngine;
using DG.Tweening;

public class AirCraftController : MonoBehaviour {

    Vector3 heading;
    float currentBanking;
    Vector3 currentVelocity;

    public float MaxVelocity = 5;
    public float BankingLimit = 12;
    public float BankingSpeed = 50;
    float CurrentBankingSpeed = 50;

    /// <summary>
    /// Starts at 1, above MaxThrottle, until the first Accelerate or DeAccelerate call clamps it.
    /// </summary>
    public float Throttle = 1;
    public float MaxThrottle = 0.7f;
    public float MinThrottle = 0.4f;
    public float Acceleration = 10;

    BankDirection currentDirection = BankDirection.None;
    BankDirection LastDirection = BankDirection.None;

    bool headingUp = false;

    // Use this for initialization
    void Start () {
        heading = transform.forward;
    }

    void FixedUpdate()
    {

        Turn(currentDirection);
        heading.Normalize();
        // The velocity is a per-step offset that is not scaled by time. At Throttle 0.7 it settles
        // where v = (v + 1) * 0.7, which is about 2.33 units per step.
        currentVelocity += transform.forward;

        currentVelocity *= Throttle;

        if (currentVelocity.sqrMagnitude > MaxVelocity * MaxVelocity)
        {
            currentVelocity.Normalize();
            currentVelocity *= MaxVelocity;

        }

        transform.position += currentVelocity;

    }

    void Turn(BankDirection direction)
    {

        switch (direction)
        {
            case BankDirection.Left:
                CurrentBankingSpeed += Time.deltaTime * 600;
                currentBanking += -CurrentBankingSpeed * Time.deltaTime;
                // The unit heading plus a copy rotated half-way points about a quarter of
                // BankingSpeed * deltaTime to the side, so 50 and 0.02 give about 0.25 degrees per
                // step. FixedUpdate normalizes the heading after Turn returns.
                heading += Vector3.Slerp(Quaternion.Euler(0, -BankingSpeed * Time.deltaTime, 0) * heading, heading, 0.5f);
                break;
            case BankDirection.Right:
                CurrentBankingSpeed += Time.deltaTime * 600;
                currentBanking += CurrentBankingSpeed * Time.deltaTime;
                heading += Vector3.Slerp(Quaternion.Euler(0, BankingSpeed * Time.deltaTime, 0) * heading, heading, 0.5f);
                break;
            case BankDirection.None:
                break;
        }

        if (!headingUp)
        {
            Quaternion newRotation = Quaternion.FromToRotation(transform.forward, heading) * transform.rotation;

            // With t at 0.1, each step turns the craft 90 percent of the way onto heading.
            transform.rotation = Quaternion.Slerp(newRotation, transform.rotation, 0.1f);
        }
    }

    private void LimitBanking(out float v)
    {
        v = currentBanking > BankingLimit ? BankingLimit : currentBanking;
        v = currentBanking < -BankingLimit ? -BankingLimit : currentBanking;
    }

    bool WithinTurnHeading()
    {
        return Vector3.Angle(transform.forward, heading) < BankingLimit;
    }

    public void TurnLeft()
    {
        CurrentBankingSpeed = BankingSpeed;
        LastDirection = currentDirection;
        currentDirection = BankDirection.Left;
    }

    public void TurnRight()
    {
        CurrentBankingSpeed = BankingSpeed;
        LastDirection = currentDirection;
        currentDirection = BankDirection.Right;
    }

    public void HeadForward()
    {
        LastDirection = currentDirection;
        currentDirection = BankDirection.None;

    }

    public void HeadUp()
    {
        headingUp = true;
        // Nothing in this class clears headingUp, so Turn stops rotating the craft from here on.
        transform.DOLocalRotate(transform.localEulerAngles + new Vector3(-45, 0, 0), 5, RotateMode.FastBeyond360);
    }

    public void Accelerate()
    {
        Throttle = Mathf.Clamp(Throttle + Acceleration * Time.deltaTime, MinThrottle, MaxThrottle);
    }
    public void DeAccelerate()
    {
        Throttle = Mathf.Clamp(Throttle - Acceleration * Time.deltaTime, MinThrottle, MaxThrottle);
    }

}
