/*
 * NavMesh task that circles an agent around a target. The agent's spot on the circle is an angle
 * stored as a fraction from 0 to 1; RandomCircle turns it into a point CircleRadius from the
 * target, and SetDestination sends the agent there. OnUpdate picks a new point whenever hasMoved
 * is false. hasMoved is cleared on arrival with KeepCircling, by the Reset coroutine with
 * CircleOnInterval, and, without CircleOnInterval, when the target moves more than 5 units.
 * SetAngle steps by 0.1 and flips direction after a random count of steps. OnUpdate always returns
 * Running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{


    [TaskCategory("Movement")]
    [TaskDescription("Follows the specified target using the Unity NavMesh.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    public class CircleAttack : NavMeshMovement
    {
        [TooltipAttribute("The GameObject that the agent is following")]
        public SharedGameObject target;
        [TooltipAttribute("the size of the circle that the ai will follow")]
        public SharedFloat CircleRadius = 30;
        [TooltipAttribute("the ai always keep circling")]
        public SharedBool KeepCircling;
        [TooltipAttribute("the ai moves to the next point on interval")]
        public SharedBool CircleOnInterval;
        public SharedFloat Interval = 5;
        [TooltipAttribute("the ai moves somewhere on the circle after taking damage")]
        public SharedBool NewPositionOnDamage;

        private Vector3 firingPosition;
        private Vector3 lastCirclePosition;
        private bool hasMoved;

        private float angle;
        private bool startAngle = true;
        private int moveToSide;
        private int timesAnglesChanged;
        private int changeSideOn;

        private Vector3 lastTargetPosition;

        private Health objectHealth;
        private float lastHealth;


        public override void OnStart()
        {
            base.OnStart();
            hasMoved = false;

			// With neither mode set, KeepCircling is turned on by writing to the shared variable.
			if(!KeepCircling.Value && !CircleOnInterval.Value)
			{
				KeepCircling.Value = true;
				Debug.Log("Behavoir CircleAttack: no circling method has been chosen, now set to KeepCircling");
			}
            // Integer Random.Range excludes its upper bound, so the side is 0 or 1 and a flip
            // comes after 3 to 14 steps. SetStartAngle replaces this angle on the first update.
            moveToSide = Random.Range(0, 2);
            angle = moveToSide;
            changeSideOn = Random.Range(3, 15);
            // target must hold a game object here, because a null value throws.
            lastTargetPosition = target.Value.transform.position;
            startAngle = true;

            objectHealth = gameObject.transform.root.GetComponent<Health>();

            if (objectHealth != null)
            {
                lastHealth = objectHealth.CurrentHealth;
            }


        }

        public override TaskStatus OnUpdate()
        {
            if (objectHealth == null)
            {
                objectHealth = gameObject.transform.root.GetComponent<Health>();
                if (objectHealth != null)
                {
                    lastHealth = objectHealth.CurrentHealth;
                }
            }
            IsTargetMoving();

            if (NewPositionOnDamage.Value)
            {
                CheckObjectHealth();
            }

            if (!hasMoved)
            {
                if (startAngle)
                {
                    SetStartAngle();
                }
                else
                {
                    SetAngle();
                }
                lastCirclePosition = RandomCircle(target.Value.transform.position, CircleRadius.Value, angle);
                SetDestination(lastCirclePosition);
                hasMoved = true;

                if (CircleOnInterval.Value)
                {
                    StartCoroutine(Reset(Interval.Value));
                }
            }

            // Arrival means within 5 units (25 squared). With KeepCircling, the angle steps here
            // and again in the next update's pick, so each arrival moves 0.2 of the circle, or 72
            // degrees.
            if (Vector3.SqrMagnitude(transform.position - lastCirclePosition) < 25)
            {
                if (KeepCircling.Value)
                {
                    SetAngle();
                    hasMoved = false;
                }
                else
                {
                    Stop();
                }

            }
            return TaskStatus.Running;
        }

        /// <summary>
        /// Waits Interval seconds, steps the angle and clears hasMoved, so the next update picks a
        /// point and moves to it.
        /// </summary>
        IEnumerator Reset(float time)
        {
            yield return new WaitForSeconds(time);
            if (startAngle)
            {
                SetStartAngle();
            }
            else
            {
                SetAngle();
            }
            hasMoved = false;
        }

        void SetAngle()
        {
            // After changeSideOn steps, the direction flips and a new count from 3 to 14 is drawn.
            if (timesAnglesChanged == changeSideOn)
            {
                if (moveToSide == 0)
                {
                    moveToSide = 1;
                }
                else
                {
                    moveToSide = 0;
                }
                timesAnglesChanged = 0;
                changeSideOn = Random.Range(3, 15);
            }


            if (moveToSide == 0)
            {
                angle += 0.1f;

                if (angle == 1.1f)
                {
                    angle = 0;
                }
            }
            else
            {
                angle -= 0.1f;

                // Going down, the angle wraps to 1.0, which is the same point as 0: 0.05 becomes
                // -0.05 and then 1.0.
                if (angle <= 0)
                {
                    angle = 1.0f;
                }
            }
            timesAnglesChanged += 1;
        }

        void SetStartAngle()
        {
            // Treats positions as vectors from the world origin. The sign depends on which side of
            // the plane through the up axis and the target the agent lies.
            Vector3 perp = Vector3.Cross(Vector3.up, target.Value.transform.position);
            angle = Vector3.Angle(transform.position, target.Value.transform.position);
            float sign = Mathf.Sign(Vector3.Dot(transform.position, perp));
            // A signed angle of -90 maps to 270 / 360 = 0.75 below.
            float transformAngle = sign * angle;
            // The signed angle in degrees becomes a fraction of a full circle from 0 to 1.
            angle = (transformAngle + 360f) % 360f / 360f;

            timesAnglesChanged += 1;
            startAngle = false;
        }

        Vector3 RandomCircle(Vector3 center, float radius, float angle)
        {
            // The fraction becomes degrees, with x from the sine and z from the cosine. An angle
            // of 0 gives the point CircleRadius along +z from the center, and 0.25 gives the point
            // along +x.
            float ang = angle * 360;
            Vector3 pos;
            pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
            pos.y = center.y;
            pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
            return pos;
        }

        // Reset to the default values
        public override void OnReset()
        {
            base.OnReset();
            target = null;


        }

        void IsTargetMoving()
        {
            // The shift is measured from the last recorded position, so slow movement counts once
            // it adds up to more than 5 units.
            if (Vector3.SqrMagnitude(target.Value.transform.position - lastTargetPosition) > 25)
            {
                if (CircleOnInterval.Value)
                {
                    // While a move's Reset is pending hasMoved is true, and that Reset picks the
                    // next point.
                    if (!hasMoved)
                    {
                        StartCoroutine(Reset(Interval.Value));
                    }
                    hasMoved = true;
                }
                else
                {
                    SetAngle();
                    hasMoved = false;
                }

                lastTargetPosition = target.Value.transform.position;
            }
        }

        void CheckObjectHealth()
        {
            if (objectHealth != null)
            {
                // Only a drop below the stored health counts, and a rise is not stored. After
                // healing from 80 to 100, a hit down to 90 does not move the agent.
                if (lastHealth > objectHealth.CurrentHealth)
                {
                    lastHealth = objectHealth.CurrentHealth;
                    SetAngle();
                    lastCirclePosition = RandomCircle(target.Value.transform.position, CircleRadius.Value, angle);
                    // Moves at once without touching hasMoved or a pending Reset.
                    SetDestination(lastCirclePosition);
                }
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
            startAngle = true;
        }

    }
}
