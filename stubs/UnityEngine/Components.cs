// Stand-ins for Unity's physics, audio, particle and renderer components, written for this
// project so the game's scripts run without the engine. They are not Unity's code and simulate
// nothing: physics contacts are delivered by the host through SendMessage.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        private readonly GameObject other;

        public Collision(GameObject other)
        {
            this.other = other;
        }

        public GameObject gameObject
        {
            get { return other; }
        }

        public Transform transform
        {
            get { return other.transform; }
        }

        public Collider collider
        {
            get { return other.GetComponent<Collider>(); }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class MeshRenderer : Component
    {
        public Material[] materials { get; set; } = new Material[] { new Material() };
    }
}
