// Stand-in for the Unity engine: ParticleSystem, Rigidbody, AudioSource and AudioClip as plain components/objects with no effect.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; }

        // Nothing is ever emitted.
        public bool IsAlive()
        {
            return false;
        }
    }

    public class Rigidbody : Component
    {
        public void AddForce(Vector3 force)
        {
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
        }
    }
}
