// Stands in for Unity's sprites, camera, sound, animation and particles, Unity UI's Image and
// TextMeshPro's text. Each holds what the game gives it, so that a run or a test can read it; nothing
// is drawn, played or animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>An orthographic camera, 10 units high at an aspect of 16:9.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (10 * 16f / 9) + 0.5f, d.y / 10 + 0.5f, d.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>The one-shots played, in order, with their volumes.</summary>
        public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add((clip, volumeScale));
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string playing { get; private set; }
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) => playing = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        /// <summary>The clip playing, or null.</summary>
        public string playing { get; private set; }

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public AnimationClip GetClip(string name) => clips.TryGetValue(name, out AnimationClip clip) ? clip : null;

        public bool Play(string name)
        {
            if (!GetClip(name)) return false;
            playing = name;
            return true;
        }

        public void Stop(string name)
        {
            if (playing == name) playing = null;
        }
    }

    public class ParticleSystem : Component
    {
        private bool emitting;
        private float rate;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) => this.system = system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game only names this namespace: there is one scene here, and nothing loads another.</summary>
    public static class SceneManager { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
