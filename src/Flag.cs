/*
 * Applies the account's current flag texture each time the object is enabled. Default uses the
 * assigned texture, and other names are looked up in the Database.
 */
using UnityEngine;

using ZenmerexGames;


public class Flag : MonoBehaviour {
    private SkinnedMeshRenderer rend;
    private Material mat;

    public Texture Default;

    void Awake() {
        rend = GetComponent<SkinnedMeshRenderer>();
        // Reading .material gives this renderer its own material instance.
        mat = rend.material;
    }

    void OnEnable() {
        SetFlag();
    }

    /// <summary>
    /// Sets the flag.
    /// </summary>
    public void SetFlag() {
        var flagName = Singleton<Account>.Instance.CurrentFlag;
        if(flagName == "Default") {
            mat.mainTexture = Default;
        } else {
            mat.mainTexture = Singleton<Database>.Instance.GetFlag(flagName).Texture;
        }

    }
}
