// Stand-in for the Unity engine's 2D physics (no collision detection: the host reports contacts
// through Engine.Touch), plain placeholders for rendering, animation, camera and audio, and the
// UI and TextMesh Pro text components. Missing art and sound are blank.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector2 velocity;
        private Vector2 force;

        // Mass 1: a force acts over one frame.
        public void AddForce(Vector2 added)
        {
            force = new Vector2(force.x + added.x, force.y + added.y);
        }

        internal void Move()
        {
            // Gravity here is fixed at 9.81 downwards times gravityScale and bodies move once per
            // frame; Unity takes gravity from its 2D physics settings and steps on a fixed
            // timestep.
            velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + (force.y - 9.81f * gravityScale) * Time.deltaTime);
            force = Vector2.zero;
            transform.position = transform.position + (Vector3)velocity * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        // The contact normal points from the other body to this one.
        internal Collision2D(GameObject other, GameObject self)
        {
            gameObject = other;
            Vector3 d = self.transform.position - other.transform.position;
            float length = Vector2.Distance(d, Vector2.zero);
            contacts = new[] { new ContactPoint2D { normal = length > 0 ? new Vector2(d.x / length, d.y / length) : new Vector2(0, 1) } };
        }

        public Transform transform => gameObject.transform;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public class TrailRenderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Ignores enabled, unlike Unity, which returns only an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Debug.Log("music: on");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("music: off");
        }

        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("sound: " + clip.name);
        }
    }

    public class AudioClip : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        private float value;

        public float normalizedValue
        {
            get { return value; }
            set { this.value = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
