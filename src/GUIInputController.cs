using UnityEngine;

/// <summary>
/// Root of the GUI; switches its controls on and off by their path under it.
/// </summary>
public class GUIInputController : MonoBehaviour
{
    public static GUIInputController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void TurnOnByName(string path)
    {
        transform.Find(path).gameObject.SetActive(true);
    }

    public void TurnOffByName(string path)
    {
        transform.Find(path).gameObject.SetActive(false);
    }
}
