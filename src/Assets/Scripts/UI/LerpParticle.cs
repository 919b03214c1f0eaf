/*
 * Scales a particle system's emission between off and the rate captured when it was wrapped.
 * Lerp(0) turns emission off; with a captured 20/s, Lerp(0.5) gives 10/s.
 */
using UnityEngine;

public class LerpParticle
{
    private readonly ParticleSystem particleSystem;
    private readonly float rateOverTimeMultiplier;

    public LerpParticle(ParticleSystem particleSystem)
    {
        this.particleSystem = particleSystem;
        rateOverTimeMultiplier = particleSystem.emission.rateOverTimeMultiplier;
    }

    public void Lerp(float t)
    {
        ParticleSystem.EmissionModule emission = particleSystem.emission;
        emission.enabled = t > 0f;
        if (emission.enabled)
        {
            // Mathf.Lerp clamps t, so values above 1 give the captured rate.
            emission.rateOverTimeMultiplier = Mathf.Lerp(0f, rateOverTimeMultiplier, t);
        }
    }
}
