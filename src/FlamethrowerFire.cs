/*
 * Flamethrower special for a gun. Awake places a flamethrower shell at each fire position, gathers
 * their particle systems and audio sources, and registers for the targeting screen position. Using
 * the Flamethrower special starts a coroutine that plays the effects and sounds for ten seconds.
 * While the flame burns, Update aims every instance along the camera ray through that screen
 * position. Using the special again during a burn adds one back to the account's amount instead of
 * restarting.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ZenmerexGames;

public class FlamethrowerFire : MonoBehaviour {

    /// <summary>
    /// How many seconds a single use burns.
    /// </summary>
    private const float FLAMETHROWER_DURATION = 10f;

    private ParticleSystem[] flamethrowerEffects;
    private bool flameActive;
    private AudioSource[] flameSounds;
    private GameObject[] flamethrowerInstances;
    private Vector2 screenPos = Vector2.zero;

    private void Awake() {
        EventManager.RequestTargettingPosition(SetTargettingPosition);
        Gun gun = GetComponent<Gun>();
        // One instance per fire position. Each is parented to its fire position so it moves with
        // the gun.
        flamethrowerInstances = new GameObject[gun.FirePositions.Length];

        var list = new List<ParticleSystem>();
        for(int i = 0; i < gun.FirePositions.Length; i++) {
            var go = Instantiate(Singleton<Database>.Instance.GetProjectile(ProjectileType.Flamethrower).Shell, gun.FirePositions[i].position, gun.FirePositions[i].rotation, gun.FirePositions[i]);
            flamethrowerInstances[i] = go;
            var particles = go.GetComponentsInChildren<ParticleSystem>();
            for(int o = 0; o < particles.Length; o++) {
                list.Add(particles[o]);
            }
        }

        // Flattened across all instances so that Play and Stop reach every child particle system.
        flamethrowerEffects = list.ToArray();
        flameSounds = new AudioSource[flamethrowerInstances.Length];
        for(int i = 0; i < flamethrowerInstances.Length; i++) {
            // Index matches flamethrowerInstances. Only the instance's root object is searched for
            // an AudioSource.
            flameSounds[i] = flamethrowerInstances[i].GetComponent<AudioSource>();
        }
    }

    private void OnEnable() {
        EventManager.OnSpecialUsed += OnSpecialUsed;
        //Deactivating ended the flame's coroutine, so a flame still burning starts again
        if(flameActive) {
            StartCoroutine(StartFlamethrower());
        }
    }

    private void OnDisable() {
        EventManager.OnSpecialUsed -= OnSpecialUsed;
    }

    private void OnSpecialUsed(SpecialType specialType, int amount) {
        if(specialType != SpecialType.Flamethrower) {
            return;
        }

        if(!flameActive) {
            StartCoroutine(StartFlamethrower());
        } else {
            //Refill the amount if it is active
            Singleton<Account>.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] += 1;
        }
    }

    private void SetTargettingPosition(Vector2 pos) {
        screenPos = pos;
    }

    private void Update() {
        if(flameActive) {
            Ray ray = Camera.main.ScreenPointToRay(screenPos);
            for(int i = 0; i < flamethrowerInstances.Length; i++) {
                // Aims at a point 1000 units along the ray's direction, measured from this
                // transform rather than from the camera.
                flamethrowerInstances[i].transform.LookAt(transform.position + ray.direction * 1000);
            }
        }
    }

    private IEnumerator StartFlamethrower() {
        //Enable the fire
        flameActive = true;
        for(int i = 0; i < flamethrowerEffects.Length; i++) {
            flamethrowerEffects[i].Play();
        }

        for(int i = 0; i < flameSounds.Length; i++) {
            flameSounds[i].Play();
        }

        yield return new WaitForSeconds(FLAMETHROWER_DURATION);

        //Stop the fire
        for(int i = 0; i < flamethrowerEffects.Length; i++) {
            flamethrowerEffects[i].Stop();
        }
        // Cleared only after the wait, so a use during the burn takes the refund branch in
        // OnSpecialUsed.
        flameActive = false;
    }
}
