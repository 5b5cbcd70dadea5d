/*
 * Scene-wide pool of particle systems for each animal type, found through a cached lookup. PlayAt
 * reuses an idle system of the requested type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Particles : MonoBehaviour
{
    private static Particles m_instance;

    public static Particles Instance
    {
        get
        {
            if (!m_instance)
            {
                m_instance = FindObjectOfType(typeof(Particles)) as Particles;

                if (!m_instance)
                {
                    Debug.LogError("There needs to be one active Particles script on a GameObject in your scene.");
                }
            }

            return m_instance;
        }
    }

    public List<ParticleSystem> mouse;
    public List<ParticleSystem> rabbit;
    public List<ParticleSystem> pig;
    public List<ParticleSystem> fox;
    public List<ParticleSystem> croc;
    public List<ParticleSystem> dragon;

    /// <summary>
    /// Types without their own list fall back to the mouse list.
    /// </summary>
    public List<ParticleSystem> GetParticles(AnimalType _type)
    {
        switch (_type)
        {
            case AnimalType.Mouse:
                return mouse;
            case AnimalType.Rabbit:
                return rabbit;
            case AnimalType.Pig:
                return pig;
            case AnimalType.Fox:
                return fox;
            case AnimalType.Crocodile:
                return croc;
            case AnimalType.Dragon:
                return dragon;
            default: return mouse;
        }
    }

    public void PlayAt(Vector3 pos, AnimalType animalType)
    {
        // When all systems of the type are busy, the first one is restarted at the new position.
        // An empty list would fail on index 0.
        ParticleSystem p = GetParticles(animalType).Find(ps => !ps.isPlaying);
        if (p == null)
            p = GetParticles(animalType)[0];

        // Stopping before the move restarts the effect cleanly.
        p.Stop();
        p.transform.position = pos;
        p.Play();
    }
}
