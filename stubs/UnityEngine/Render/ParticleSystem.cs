// Stand-in for Unity's ParticleSystem: particles emitted, moved and aged on game time (simulated when asked), nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>
        /// One generator with a fixed seed, shared by every system, so each run gives the same
        /// particles; Unity by default gives each system a new random seed.
        /// </summary>
        static readonly System.Random random = new System.Random(1);

        // Settings, set in the prefab (Unity's defaults).
        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public Color startColor = Color.white;
        public int maxParticles = 1000;
        public float rateOverTime = 10f;
        public bool emissionEnabled = true;
        public ParticleSystemSimulationSpace simulationSpace;
        public Mesh shapeMesh;

        [NonSerialized]
        List<Particle> particles = new List<Particle>();

        [NonSerialized]
        bool begun, playing;

        [NonSerialized]
        float clock, playTime, emitDebt;

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public int maxParticles
            {
                get => system.maxParticles;
                set => system.maxParticles = value;
            }

            public ParticleSystemSimulationSpace simulationSpace
            {
                get => system.simulationSpace;
                set => system.simulationSpace = value;
            }

            public MinMaxGradient startColor
            {
                get => new MinMaxGradient { color = system.startColor };
                set => system.startColor = value.color;
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) => this.system = system;

            public bool enabled
            {
                get => system.emissionEnabled;
                set => system.emissionEnabled = value;
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system) => this.system = system;

            public Mesh mesh
            {
                get => system.shapeMesh;
                set => system.shapeMesh = value;
            }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        /// <summary>True from Play (or the first look, with playOnAwake) until stopped by its duration and empty.</summary>
        public bool isPlaying
        {
            get
            {
                Simulate();
                return playing;
            }
        }

        /// <summary>Plays this system and the ones below it.</summary>
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.Simulate();
                if (!system.playing)
                {
                    system.playing = true;
                    system.playTime = 0f;
                }
            }
        }

        /// <summary>Still playing or has live particles (also below it, when asked).</summary>
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system.Simulate();
                if (system.playing || system.particles.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void Emit(int count)
        {
            Simulate();
            Spawn(count);
        }

        public int GetParticles(Particle[] particles)
        {
            Simulate();
            int n = Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        /// <summary>Replaces the particles; those with no lifetime left are gone.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            Simulate();
            this.particles.Clear();
            for (int i = 0; i < size; i++)
            {
                if (particles[i].remainingLifetime > 0f)
                {
                    this.particles.Add(particles[i]);
                }
            }
        }

        // Brings the particles up to the current game time, in steps of at most one frame.
        void Simulate()
        {
            if (!begun && gameObject.activeInHierarchy)
            {
                begun = true;
                clock = Time.time;
                playing |= playOnAwake;
            }
            for (float dt = Time.time - clock; dt > 0f; dt -= 1f / 60f)
            {
                Step(Math.Min(dt, 1f / 60f));
            }
            clock = Time.time;
        }

        // Ages and moves the particles, then emits.
        void Step(float dt)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                p.position += p.velocity * dt;
                if (p.remainingLifetime > 0f)
                {
                    particles[i] = p;
                }
                else
                {
                    particles.RemoveAt(i);
                }
            }
            if (!playing)
            {
                return;
            }
            float emitting = loop ? dt : Math.Min(dt, duration - playTime);
            playTime += dt;
            if (emissionEnabled && emitting > 0f)
            {
                emitDebt += rateOverTime * emitting;
                int n = (int)emitDebt;
                emitDebt -= n;
                Spawn(n);
            }
            if (!loop && playTime >= duration && particles.Count == 0)
            {
                playing = false;
            }
        }

        // New particles at the system's position (on a vertex of the shape mesh, if any), flying out in the XY plane.
        void Spawn(int count)
        {
            Vector3[] vertices = shapeMesh != null ? shapeMesh.vertices : new Vector3[0];
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                // simulationSpace is never read: a particle keeps the world position it spawned
                // at, whereas Unity's Local space moves live particles with the transform.
                Vector3 at = transform.position;
                if (vertices.Length > 0)
                {
                    // The raw mesh vertex is added without the transform's rotation or scale,
                    // which Unity's shape module would apply.
                    at += vertices[random.Next(vertices.Length)];
                }
                float angle = (float)(random.NextDouble() * 2.0 * Math.PI);
                // Directions lie in the XY plane only; Unity's default shape is a 3D cone.
                Vector3 dir = new Vector3(MathF.Cos(angle), MathF.Sin(angle), 0f);
                particles.Add(new Particle { position = at, velocity = dir * startSpeed, remainingLifetime = startLifetime });
            }
        }
    }
}
