// Plain stand-in for the Unity engine, written from what the scripts in src/ call: the sound,
// sprite and particle devices, which keep their state and print what they play.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for the sound device: Play and Stop each print one line with the source's object
    /// name, volume and pitch. No clips, so a played sound goes on until stopped.
    /// </summary>
    public class AudioSource : Component
    {
        private float vol = 1f;

        /// <summary>
        /// Clamped to [0, 1].
        /// </summary>
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"sound play {gameObject.name} volume {volume:0.00} pitch {pitch:0.00}");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine($"sound stop {gameObject.name} volume {volume:0.00} pitch {pitch:0.00}");
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }
}
