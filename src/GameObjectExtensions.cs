/*
 * Lets callers write go.SetLayerRecursively(layer) to set the layer on a whole hierarchy.
 */
using UnityEngine;
using WelbeVel.Utility;

namespace ZenmerexGames.Utility
{
    public static class GameObjectExtensions
    {
        public static void SetLayerRecursively(this GameObject go, int layer)
        {
            UtilityFunctions.SetLayerRecursively(go, layer);
        }
    }
}
