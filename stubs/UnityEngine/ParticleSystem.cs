// Stand-in for Unity's ParticleSystem: Play emits one burst of maxParticles particles at its position; nothing moves them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            Vector3 pos;

            public Vector3 position { get { return pos; } set { pos = value; } }
        }

        public int maxParticles;
        public bool enableEmission = true;
        public float playbackSpeed = 1f;
        [NonSerialized] List<Particle> particles = new List<Particle>();
        [NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }

        /// <summary>
        /// Plays only this system, whereas Unity's Play also plays child particle systems by
        /// default.
        /// </summary>
        public void Play()
        {
            if (playing) return;
            playing = true;
            if (!enableEmission) return;
            while (particles.Count < maxParticles) particles.Add(new Particle { position = transform.position });
        }

        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
        public void Clear() { particles.Clear(); }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            this.particles = new List<Particle>(particles);
            this.particles.RemoveRange(size, particles.Length - size);
        }
    }
}
