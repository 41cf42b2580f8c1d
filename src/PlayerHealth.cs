/*
 * Player health that answers the Repair special with a full heal, a sound and a material tween. It
 * reports health to EventManager as a fraction of start health. On death it lets endless mode
 * attempt a revive before running the death effects.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Audio;
using DG.Tweening;
using WelbeVel;

public class PlayerHealth : DestroyFxHealth
{
    public AudioClip RepairSound;

    protected List<Tween> _repairTweans = new List<Tween>();   

    protected override void OnEnable()
    {
        base.OnEnable();
        EventManager.OnSpecialUsed += EventManager_OnSpecialUsed;
    }

    private void OnDisable()
    {
        EventManager.OnSpecialUsed -= EventManager_OnSpecialUsed;
    }

    private void EventManager_OnSpecialUsed(SpecialType special, int amount)
    {
        switch(special)
        {
            case SpecialType.Repair:
                PlayRecoverHealthFx();
                RecoverHealth(StartHealth);
                Singleton<AudioManager>.Instance.PlayOneShot(RepairSound, 0.7f);
                break;
        }
    }

    protected void PlayRecoverHealthFx()
    {       
        var renderers = GetComponentsInChildren<MeshRenderer>();

        // Earlier repair tweens are killed first, so a repeated repair restarts the effect instead
        // of running two tweens on the same property.
        foreach(var tween in _repairTweans)
        {
            tween.Kill(false);
        }
        _repairTweans.Clear();

        foreach (var rend in renderers)
        {
            if(rend != null && rend.sharedMaterial != null)
            {
                // Editing sharedMaterial changes the material asset itself, so every renderer
                // using it shows the effect; _time is tweened from 3 to -100 over 9 seconds.
                rend.sharedMaterial.SetColor("_Color", new Color(1f, 1f, 1f, 0.7f));
                rend.sharedMaterial.SetFloat("_time", 3f);
                _repairTweans.Add(
                    rend.sharedMaterial.DOFloat(-100f, "_time", 9f)
                );
            }            
        }
    }

    protected override void OnHealthChanged()
    {
        // Sends current health over start health; for example, 25 of 100 gives 0.25.
        EventManager.PlayerHealthChanged(currentHealth / StartHealth);
    }

    protected override void Death()
    {
        // When the endless manager reports a revive, death is skipped entirely, with no kill event
        // and no effects.
        if (EndlessManager.Instance != null && EndlessManager.Instance.CheckRevive())
        {

            return;
        }

        base.Death();
        EventManager.PlayerKilled();
        PlayDeath();

        destroyed?.Invoke();
    }

    public void PlayDeath()
    {
        DamageTheModel();
        PlayDeathShaderFx(20f, 0.5f);
        PlayExplosionParticle();
    }
}
