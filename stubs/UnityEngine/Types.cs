// Stand-in for the Unity engine: vectors, chance, the camera, the 2D point test, sprites and the UI
// components, written from the calls that the game's scripts make. Nothing is drawn.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;

        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;

        public float y;

        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// Screen units are world units.
    /// </summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only the point test: the first live, enabled collider whose box holds the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Array.Find(Object.FindObjectsOfType<Collider2D>(), c => c.enabled && c.Contains(origin)) };
        }
    }

    /// <summary>
    /// A unit box around its object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal bool Contains(Vector2 point)
        {
            return Math.Abs(point.x - transform.position.x) <= 0.5f && Math.Abs(point.y - transform.position.y) <= 0.5f;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;

        public Sprite sprite;
    }

    /// <summary>
    /// A blank placeholder with a name.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;

        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The handlers that a scene joins to the button.
        /// </summary>
        public class ButtonClickedEvent
        {
            Action calls;

            public void AddListener(Action call)
            {
                calls += call;
            }

            public void Invoke()
            {
                calls?.Invoke();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// Always false: the host sends a UI click to the button itself, never to the world.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
