// Stand-in of the Unity engine: Animator, AudioSource, ParticleSystem, Renderer, SpriteRenderer and
// Canvas. They keep their state and play or draw nothing; an AudioSource logs what it plays.
#region __ USINGS __
using System;
using System.Collections.Generic;
#endregion // USINGS

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [NonSerialized] private readonly HashSet<string> m_triggers = new HashSet<string>();

        /// <summary>True between StartPlayback and StopPlayback.</summary>
        internal bool IsInPlayback { get; private set; }

        public static int StringToHash(string name)
        {
            // FNV-1a: stable across runs.
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        public void SetTrigger(string name)
        {
            m_triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_bools.TryGetValue(name, out bool value) && value;
        }

        public void StartPlayback()
        {
            IsInPlayback = true;
        }

        public void StopPlayback()
        {
            IsInPlayback = false;
        }
    }

    /// <summary>Nothing is heard here: playing writes one log line, and stopping one while it plays.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.Error.WriteLine("[AudioSource.Play] " + name);
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.Error.WriteLine("[AudioSource.Stop] " + name);
            }
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>A unit box at the object's position, scaled like it.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
    }
}
