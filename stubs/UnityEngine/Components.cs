// Stand-in for the Unity engine (not to be had here): camera, sprite, particle and audio
// components that keep the state the scripts set; there is no renderer and no sound.
namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera over the host's screen.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return Engine.Active<Camera>().Find(c => c.gameObject.tag == "MainCamera"); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3(
                at.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                at.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
                at.z + position.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Host side: bursts played so far.
        /// </summary>
        public int playCount;
        Color startColor = Color.white;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            playCount++;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Host side: sounds played so far.
        /// </summary>
        public int playCount;

        public void PlayOneShot(AudioClip clip)
        {
            playCount++;
        }
    }
}
