/*
 * Stores RootGameObject, or this object when it is unset, in the Self variable of the BehaviorTree
 * on the same object. Awake needs that component to be present, and RegisterPlayer writes the same
 * value again.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class BehaviorHelper : MonoBehaviour
{

    protected BehaviorTree _BehaviorTree;
    public GameObject RootGameObject;

    protected virtual void Awake()
    {
        if (RootGameObject == null)
            RootGameObject = gameObject;

        _BehaviorTree = GetComponent<BehaviorTree>();
        SharedGameObject sharedGameObject = new SharedGameObject();
        sharedGameObject.Value = RootGameObject;
        _BehaviorTree.SetVariable("Self", sharedGameObject);
    }

    protected virtual void RegisterPlayer(Transform trans)
    {
        SharedGameObject sharedGameObject = new SharedGameObject();
        sharedGameObject.Value = RootGameObject;
        _BehaviorTree.SetVariable("Self", sharedGameObject);
    }
}
