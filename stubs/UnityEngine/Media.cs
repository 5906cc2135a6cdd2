// Stand-in of the Unity engine: Animator, AudioSource, ParticleSystem, Renderer, SpriteRenderer and
// Canvas. They keep their state and play or draw nothing; an AudioSource logs what it plays; an
// Animator calls the animation events that a scene gives the clips its triggers start.
#region __ USINGS __
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#endregion // USINGS

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        [NonSerialized] private readonly HashSet<string> m_triggers = new HashSet<string>();
        [NonSerialized] private string m_lastTrigger;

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

        /// <summary>An animation event of the clip a trigger starts: its function, called at its time.</summary>
        private struct ClipEvent
        {
            public string Trigger;
            public string Function;
            public float Time;
        }

        /// <summary>Kept by clones, as the controller's clips are.</summary>
        private ClipEvent[] m_clipEvents = new ClipEvent[0];

        /// <summary>Stand-in's own, for scene builders: the clip this trigger starts calls function (on the
        /// object's scripts, as an AnimationEvent does) time seconds after it starts.</summary>
        public void AddClipEvent(string trigger, string function, float time)
        {
            Array.Resize(ref m_clipEvents, m_clipEvents.Length + 1);
            m_clipEvents[m_clipEvents.Length - 1] = new ClipEvent { Trigger = trigger, Function = function, Time = time };
        }

        /// <summary>Stand-in's own, for the screen: the last trigger set, which names the state it led to.</summary>
        public string LastTrigger
        {
            get { return m_lastTrigger; }
        }

        public void SetTrigger(string name)
        {
            m_triggers.Add(name);
            m_lastTrigger = name;
            foreach (ClipEvent clipEvent in m_clipEvents)
            {
                if (clipEvent.Trigger == name && enabled && gameObject.activeInHierarchy)
                {
                    // The clip's time runs on a script of the object: its event's receivers live there.
                    GetComponent<MonoBehaviour>()?.StartCoroutine(PlayClip(clipEvent));
                }
            }
        }

        /// <summary>The event fires unless the Animator was turned off while its clip played.</summary>
        private IEnumerator PlayClip(ClipEvent clipEvent)
        {
            yield return new WaitForSeconds(clipEvent.Time);
            if (!enabled)
            {
                yield break;
            }
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod(clipEvent.Function,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                method?.Invoke(script, null);
            }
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
