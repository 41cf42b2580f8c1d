using DG.Tweening;
using UnityEngine;

/// <summary>
/// Health with the effects of a ship being destroyed: damaged model, explosion and death shader.
/// </summary>
public class DestroyFxHealth : Health
{
    public GameObject IntactModel;
    public GameObject DamagedModel;
    public ParticleSystem ExplosionParticle;

    protected void DamageTheModel()
    {
        if (IntactModel != null)
        {
            IntactModel.SetActive(false);
        }
        if (DamagedModel != null)
        {
            DamagedModel.SetActive(true);
        }
    }

    protected void PlayExplosionParticle()
    {
        if (ExplosionParticle != null)
        {
            ExplosionParticle.Play();
        }
    }

    /// <summary>
    /// After delay seconds, the renderers' "_time" runs from 0 to 1 over duration seconds.
    /// </summary>
    protected void PlayDeathShaderFx(float duration, float delay)
    {
        var renderers = GetComponentsInChildren<Renderer>();
        DOVirtual.DelayedCall(delay, () =>
        {
            foreach (var rend in renderers)
            {
                if (rend != null)
                {
                    rend.material.SetFloat("_time", 0f);
                    rend.material.DOFloat(1f, "_time", duration);
                }
            }
        });
    }

    protected void DisableAllPhysics()
    {
        foreach (var col in GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }
    }
}
