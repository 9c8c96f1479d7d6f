// Stand-in for the Unity engine: the built-in components the game uses. Nothing is drawn and no
// physics runs beyond the overlap test; sound is written to the console.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool IsTouching(Collider2D collider)
        {
            if (collider == null || collider == this) return false;

            return Vector2.Distance(transform.position, collider.transform.position) < Reach() + collider.Reach();
        }

        internal virtual float Reach()
        {
            return 0;
        }
    }

    /// <summary>
    /// Its radius scales with its transform.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Reach()
        {
            return radius * System.Math.Abs(transform.localScale.x);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class TrailRenderer : Behaviour
    {
        public float startWidth = 1;
        public float endWidth = 1;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Stands for the sound device: Play writes the clip's name to the console.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
