/*
 * Plays its particle system once at a given point and then reports back through an optional
 * callback. A call made while the particles are still playing is ignored.
 */
using UnityEngine;
using System.Collections;
using System;

public class ParticleAnim : MonoBehaviour
{
    public ParticleSystem particles;

    public void PlayOnce(Vector3 pos, Action<ParticleAnim> onComplete = null)
    {
        if (particles.isPlaying)
            return;

        // Detaching from the parent keeps the effect where it was placed if the former parent
        // moves or is deactivated.
        transform.SetParent(null);
        transform.position = pos;
        particles.Stop();
        StartCoroutine(PlayAnimOnce(onComplete));
    }

    private IEnumerator PlayAnimOnce(Action<ParticleAnim> onComplete)
    {
        particles.Play();

        // Polls once per frame until the system stops, then passes this component to the callback.
        while (particles.isPlaying)
        {
            yield return null;
        }

        if (onComplete != null)
            onComplete(this);

    }
}
