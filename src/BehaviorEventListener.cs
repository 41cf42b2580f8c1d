/*
 * Passes a ShipAttack target's transform to the OnShipAttack subscribers, and does nothing when
 * there are none.
 */
using UnityEngine;

public class BehaviorEventListener : MonoBehaviour {

    public EventManager.GenericDelegate<Transform> OnShipAttack;

    public void ShipAttack(GameObject target)
    {
        if(OnShipAttack != null)
        {
            OnShipAttack.Invoke(target.transform);
        }
    }

}
