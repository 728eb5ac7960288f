// Stand-in for the Unity engine: sound, animation, rendering and physics parts, and TextMesh Pro's text.
// There is no sound device, graphics or push-back: a sound prints one line.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Console.WriteLine($"sound {clip.name} at volume {volume}");
        }
    }

    public class Animator : Component
    {
        public float speed = 1f;
    }

    public class Renderer : Component
    {
        internal Color color = new Color { a = 1f };
        public Material material => new Material { renderer = this };
    }

    public class Material
    {
        internal Renderer renderer;

        public Color color
        {
            get => renderer.color;
            set => renderer.color = value;
        }
    }

    public enum CollisionDetectionMode { Discrete, Continuous }
    public enum RigidbodyInterpolation { None, Interpolate }

    public class Rigidbody : Component
    {
        public int solverIterations, solverVelocityIterations;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;
    }

    public class PhysicMaterial
    {
        public float dynamicFriction, staticFriction, bounciness;
    }

    public class Collider : Component
    {
        public PhysicMaterial material;
    }

    // A circle, grown by its object's localScale.x.
    public class Collider2D : Component
    {
        /// <summary>
        /// Unity's Collider2D has no radius; that belongs to CircleCollider2D.
        /// </summary>
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
        public float fontSize = 36f;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public void SetText(string sourceText, bool syncTextInputBox)
        {
            text = sourceText;
        }

        /// <summary>
        /// arg0 is ignored, so the text is stored as given, while TextMesh Pro puts the number into
        /// the string's {0} placeholder.
        /// </summary>
        public void SetText(string sourceText, float arg0)
        {
            text = sourceText;
        }
    }
}
