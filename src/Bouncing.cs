/*
 * Gives an object a brief size pop: Bounce adds 0.05 to each scale axis, and Update eases the
 * scale back each frame toward the size captured in Awake.
 */
using UnityEngine;

public class Bouncing : MonoBehaviour {
    [SerializeField]
    private float maxBounce;
    [SerializeField]
    private float rescaleSpeed;

    public bool tmpbool;

    private Vector3 _savedScale;
    private void Awake()
    {
        _savedScale = this.transform.localScale;
    }

    private void Update()
    {
        if (transform.localScale != _savedScale)
        {
            // Lerp clamps its factor at 1, so a large rescaleSpeed or long frame snaps straight
            // back to the saved scale.
            this.transform.localScale = Vector3.Lerp(transform.localScale, _savedScale, rescaleSpeed * Time.deltaTime);
        }
        if(tmpbool)
        {
            Bounce();
            // Cleared right away so one inspector toggle gives exactly one bounce.
            tmpbool = false;
        }
    }

    public void Bounce()
    {
        transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
    }
}
