/*
 * Sets a layer on a GameObject and then, by depth-first recursion through its transform children,
 * on every descendant. The three-argument overload leaves objects already on keepLayer unchanged
 * but still descends into their children.
 */
using UnityEngine;

namespace WelbeVel.Utility
{
    public static class UtilityFunctions
    {
        public static void SetLayerRecursively(GameObject go, int layer)
        {
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }

        /// <summary>
        /// Objects already on keepLayer, such as the wheels, keep it.
        /// </summary>
        public static void SetLayerRecursively(GameObject go, int layer, int keepLayer)
        {
            if (go.layer != keepLayer)
            {
                go.layer = layer;
            }
            foreach (Transform child in go.transform)
            {
                SetLayerRecursively(child.gameObject, layer, keepLayer);
            }
        }
    }
}
