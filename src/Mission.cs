/*
 * Declares a component that holds only an empty serializable MissionData class.
 */
using System;
using UnityEngine;

public class Mission : MonoBehaviour
{
    [Serializable]
    public class MissionData
    {
    }
}
