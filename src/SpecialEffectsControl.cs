using UnityEngine;

/// <summary>
/// Moves a particle system, found by its object's name, to a point and plays it there.
/// </summary>
public class SpecialEffectsControl : MonoBehaviour
{
    public ParticleSystem[] particles = new ParticleSystem[0];

    /// <summary>
    /// An unknown name plays nothing.
    /// </summary>
    public void SetPositionParticle(Vector3 pos, string nameParticle)
    {
        foreach (ParticleSystem particle in particles)
        {
            if (particle.name == nameParticle)
            {
                particle.transform.position = pos;
                particle.Play();
                return;
            }
        }
    }
}
