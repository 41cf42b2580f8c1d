/*
 * SetInt writes straight through to Unity's PlayerPrefs, unchanged.
 */
using UnityEngine;

namespace WelbeVel
{
    public static class SecurePlayerPrefs
    {
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
