// A stand-in for the Unity engine, not the engine: animation, sound, rendering and 2D physics
// components, without the art or the simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its parameters and a current state; with no controller assets, the host sets the state
    /// with Play.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> m_parameters = new Dictionary<string, int>();
        string m_state = "";

        public bool GetBool(string name) => m_parameters.TryGetValue(name, out int value) && value != 0;
        public void SetBool(string name, bool value) => m_parameters[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => m_parameters[name] = value;
        public void SetTrigger(string name) => SetBool(name, true);
        public void Play(string stateName) => m_state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_state);
    }

    public struct AnimatorStateInfo
    {
        readonly string m_name;

        internal AnimatorStateInfo(string name)
        {
            m_name = name;
        }

        public bool IsName(string name) => name == m_name;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Prints "play CLIP" and "stop CLIP" in place of the sound.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine("play " + clip.name);
        public void Stop() => Console.WriteLine("stop " + clip.name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
        public int sortingOrder;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] m_positions = new Vector3[0];

        public int positionCount { get => m_positions.Length; set => Array.Resize(ref m_positions, value); }

        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
    }

    /// <summary>
    /// No physics simulation: a body stays where it is put.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public bool simulated = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        internal Vector2 min => (Vector2)transform.position + offset - size * 0.5f;
        internal Vector2 max => (Vector2)transform.position + offset + size * 0.5f;

        internal bool Overlaps(BoxCollider2D other) =>
            min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest enabled, non-trigger box of an active object along the ray within distance,
        /// skipping boxes that hold the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            direction.Normalize();
            RaycastHit2D nearest = default;
            foreach (BoxCollider2D box in Engine.Boxes())
            {
                Vector2 min = box.min, max = box.max;
                if (box.isTrigger || (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y))
                {
                    continue;
                }
                // The ray enters the box at the later of its entries into the two slabs.
                float enter = 0f, exit = distance;
                Vector2 normal = Vector2.zero;
                if (Slab(origin.x, direction.x, min.x, max.x, Vector2.right, ref enter, ref exit, ref normal)
                    && Slab(origin.y, direction.y, min.y, max.y, Vector2.up, ref enter, ref exit, ref normal)
                    && (!nearest || enter < nearest.distance))
                {
                    nearest = new RaycastHit2D { collider = box, normal = normal, distance = enter };
                }
            }
            return nearest;
        }

        static bool Slab(float origin, float direction, float min, float max, Vector2 axis, ref float enter, ref float exit, ref Vector2 normal)
        {
            if (direction == 0f)
            {
                return origin > min && origin < max;
            }
            float near = ((direction > 0f ? min : max) - origin) / direction;
            float far = ((direction > 0f ? max : min) - origin) / direction;
            if (near >= enter)
            {
                enter = near;
                normal = axis * -Mathf.Sign(direction);
            }
            exit = Math.Min(exit, far);
            return enter <= exit;
        }
    }
}
