// Stand-in for the Unity engine, written for the scripts in src/: the built-in components. They keep
// what they are told so that the host can show it; nothing is simulated, played or drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera looking down the z axis.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect { get; set; } = 16f / 9;

        /// <summary>
        /// The camera of the first active object tagged "MainCamera".
        /// </summary>
        public static Camera main =>
            Engine.SceneObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x - 0.5f) * 2 * orthographicSize * aspect,
                center.y + (position.y - 0.5f) * 2 * orthographicSize, center.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3((position.x - center.x) / (2 * orthographicSize * aspect) + 0.5f,
                (position.y - center.y) / (2 * orthographicSize) + 0.5f, position.z - center.z);
        }
    }

    public class Renderer : Component
    {
        internal bool wasVisible;

        /// <summary>
        /// True while the object's position lies inside the main camera's view.
        /// </summary>
        public bool isVisible
        {
            get
            {
                Camera camera = Camera.main;
                Vector3 point = camera == null ? new Vector3(-1, -1) : camera.WorldToViewportPoint(transform.position);
                return point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX { get; set; }

        /// <summary>
        /// Stand-in only: the sprite's size in world units at scale 1, which the host gives; there is no image.
        /// </summary>
        public Vector2 spriteSize { get; set; }

        public Bounds bounds => new Bounds(new Vector3(spriteSize.x * transform.localScale.x, spriteSize.y * transform.localScale.y, 0));
    }

    public struct Bounds
    {
        public Bounds(Vector3 size)
        {
            this.size = size;
        }

        public Vector3 size { get; }
    }

    public class Animator : Behaviour
    {
        // Stand-in only: the last trigger and the parameters set, for the host to show.
        public string lastTrigger { get; private set; }
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
    }

    public class AudioSource : Behaviour
    {
        // Stand-in only: the clips played, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip { get; set; }

        public void Play() => played.Add(clip);
    }

    public class AudioClip : Object
    {
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Rigidbody2D : Component
    {
        // Stand-in only: the sums of what it received.
        public Vector2 force;
        public float torque;

        public void AddForce(Vector2 force)
        {
            this.force.x += force.x;
            this.force.y += force.y;
        }

        public void AddTorque(float torque) => this.torque += torque;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }
    }

    public class Collision2D
    {
        /// <summary>
        /// Stand-in only: the host makes it for a collision with the other object.
        /// </summary>
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
