using UnityEngine;

namespace WelbeVel.IAP.UI
{
    /// <summary>
    /// Marks a string field that holds a store product id.
    /// </summary>
    public class IAPProductsNameAttribute : PropertyAttribute
    {
    }
}
