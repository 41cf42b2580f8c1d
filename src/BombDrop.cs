/*
 * Fire load that drops a burst of bombs. Use starts FireAway only while the component is neither
 * firing nor reloading. FireAway spawns Amount copies of Bomb, Frequency seconds apart, and Reload
 * then blocks new bursts for ReloadTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombDrop : MonoBehaviour, IFireLoad {

    public GameObject Bomb;
    protected bool reloading = false;
    protected bool isFiring = false;
    public int Amount = 5;
    public float Frequency = 0.5f;
    public float ReloadTime = 5;
    // Use this for initialization
    protected virtual void Awake () {
		
	}

    public bool IsReloading
    {
        get { return reloading; }
    }

    public bool IsFiring
    {
        get { return isFiring; }
    }

    public void Use(Transform target)
    {
        if (!isFiring && !IsReloading)
            StartCoroutine(FireAway(target));
    }

    protected virtual IEnumerator FireAway(Transform target)
    {
        isFiring = true;
        var i = Amount;

        // The loop runs while i stays above 0, so Amount 5 drops 5 bombs, Frequency seconds
        // apart.
        while (i > 0)
        {
            i--;
            var g = Instantiate<GameObject>(Bomb, transform.position, Quaternion.identity);
            var m = g.GetComponent<IDirectionMover>();
            // A spawned bomb without an IDirectionMover gets no direction.
            if (m != null)
                m.Direction = transform.forward * 10;

            yield return new WaitForSeconds(Frequency);
        }

        isFiring = false;
        // With the defaults, a burst takes 2.5 seconds counting the last wait, and the next one
        // can start 5 seconds later. An Amount of 0 goes straight to reloading.
        StartCoroutine(Reload());
    }

    protected IEnumerator Reload()
    {
        reloading = true;

        yield return new WaitForSeconds(ReloadTime);

        reloading = false;
    }
    
}
