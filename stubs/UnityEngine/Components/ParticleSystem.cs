// Stands in for the Unity engine's ParticleSystem: keeps the settings and the play state; emitted particles
// live out their lifetime on the game's clock (Time.time), nothing is drawn and no particles are emitted on their own.
using System.Collections.Generic;

namespace UnityEngine
{
    // As in the engine, a particle system comes with its renderer.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        /// <summary>
        /// Particles age only when a member such as time, isEmitting, IsAlive, Emit or GetParticles
        /// is used, while Unity simulates every frame. Advance then steps by the Time.time passed
        /// since the last use. The first use only starts the clock: a system first read at 3 s and
        /// again at 3.5 s steps 0.5 s once.
        /// </summary>
        readonly List<Particle> particles = new List<Particle>();
        bool playing, paused;
        float elapsed, last = float.NaN;

        internal float duration = 5f, simulationSpeed = 1f;
        internal bool loop = true, emissionEnabled = true, collisionEnabled, colorOverLifetimeEnabled;
        internal int maxParticles = 1000;
        internal MinMaxCurve startLifetime = 5f, startSize = 1f, gravityModifier = 0f;
        internal MinMaxGradient startColor = Color.white, lifetimeColor = Color.white;
        internal ParticleSystemSimulationSpace space = ParticleSystemSimulationSpace.Local;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public CollisionModule collision => new CollisionModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public bool isEmitting { get { Advance(); return playing && !paused && emissionEnabled && (loop || elapsed < duration); } }
        public float time { get { Advance(); return elapsed; } set { Advance(); elapsed = value; } }

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Advance();
                if (!ps.playing) ps.elapsed = 0f;
                ps.playing = true; ps.paused = false;
            }
        }

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Advance();
                ps.playing = false; ps.paused = false; ps.elapsed = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.particles.Clear();
            }
        }

        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.particles.Clear(); }

        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Advance();
                if (ps.particles.Count > 0 || ps.playing && (ps.loop || ps.elapsed < ps.duration)) return true;
            }
            return false;
        }

        public void Emit(int count)
        {
            Advance();
            Vector3 at = space == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                float life = startLifetime.Value;
                // Emitted particles start with zero velocity, and Step applies no gravity,
                // collision or colour over lifetime, where Unity gives particles a start speed and
                // applies those modules.
                particles.Add(new Particle { position = at, remainingLifetime = life, startLifetime = life, startSize = startSize.Value, startColor = startColor.color });
            }
        }

        public int GetParticles(Particle[] buffer)
        {
            Advance();
            int n = Mathf.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            Advance();
            particles.Clear();
            for (int i = 0; i < size && i < buffer.Length; i++) if (buffer[i].remainingLifetime > 0f) particles.Add(buffer[i]);
        }

        // Brings the system up to the game's clock.
        void Advance()
        {
            float now = Time.time;
            if (float.IsNaN(last)) last = now;
            float dt = now - last;
            last = now;
            if (dt > 0f && !paused) Step(dt);
        }

        void Step(float dt)
        {
            dt *= simulationSpeed;
            if (playing) elapsed += dt;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) { particles.RemoveAt(i); continue; }
                p.position += p.velocity * dt;
                particles[i] = p;
            }
            if (playing && !loop && elapsed >= duration && particles.Count == 0) playing = false;
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            /// <summary>
            /// Two different constants give a new random value on every read here, whatever was
            /// set, while Unity does so only in its two-constants mode.
            /// </summary>
            internal float Value => constantMin == constantMax ? constantMax : Random.Range(constantMin, constantMax);
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; color = gradient != null ? gradient.Evaluate(0f) : Color.white; }
            public Color color { get; set; }
            public Gradient gradient { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        // The modules are handles: setting a property writes straight through to the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.space; set => ps.space = value; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public MinMaxCurve gravityModifier { get => ps.gravityModifier; set => ps.gravityModifier = value; }
            /// <summary>
            /// Setting the multiplier replaces the whole curve with a constant here, whereas Unity
            /// keeps the curve and scales it.
            /// </summary>
            public float gravityModifierMultiplier { get => ps.gravityModifier.constantMax; set => ps.gravityModifier = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.collisionEnabled; set => ps.collisionEnabled = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient color { get => ps.lifetimeColor; set => ps.lifetimeColor = value; }
        }
    }
}
