/*
 * Destroys its GameObject on the first frame its ParticleSystem has no live particles left.
 */
using UnityEngine;

public class AutoDestroyParticle : MonoBehaviour
{
    void Update()

    {
        if (!GetComponent<ParticleSystem>().IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
