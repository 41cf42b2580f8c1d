/*
 * On death, marks the enemy as dead, runs the callback, reports the kill and drops a pickup if
 * allowed. It then stops ship and track movement, disables physics 0.3 s later through DOTween,
 * plays the damage, explosion and shader effects, and invokes destroyed.
 */
using UnityEngine;
using ZenmerexGames.ShipSystem;
using ZenmerexGames.Utility;
using DG.Tweening;

public class EnemyHealth : DestroyFxHealth {
    private Collider[] shipColliders;
    public bool DropPickup = true;

    protected override void Death() {
        hasDied = true;
        OnDeathCallBack();
        EventManager.EnemyKilled(transform);
        //Drop Pickups
        if(DropPickup) {
            EventManager.DropPickup(this.transform.position);
        }

        GetComponent<CharacterShip>().enabled = false;
        TrackMovement trackMovement = GetComponent<TrackMovement>();
        if(trackMovement != null) {
            trackMovement.enabled = false;
        }
        DOVirtual.DelayedCall(0.3f, DisableAllPhysics);

        DamageTheModel();
        PlayExplosionParticle();

        PlayDeathShaderFx(8f, 1f);

        if(destroyed != null) {
            destroyed();
        }
    }
}
