// Stand-in for Unity's ParticleSystem: a component that keeps its start settings, its modules (main, emission:
// views onto the system, as in Unity) and play state; Emit counts particles but none are simulated or drawn.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

    public class ParticleSystem : Component
    {
        bool playing;
        bool paused;
        bool emissionEnabled = true;
        float rate = 10f;

        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing;
        public bool isEmitting => playing && !paused && emissionEnabled;
        public int particleCount { get; private set; }
        public float time { get; set; }

        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }
        public float startRotation { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float gravityModifier { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public int maxParticles { get; set; } = 1000;
        public ParticleSystemSimulationSpace simulationSpace { get; set; }
        public float emissionRate { get => rate; set => rate = value; }
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; paused = false; }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) => paused = true;
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            playing = false;
            paused = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) particleCount = 0;
        }

        public void Clear() => Clear(true);
        public void Clear(bool withChildren) => particleCount = 0;
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) => playing || particleCount > 0;
        public void Simulate(float t, bool withChildren = true, bool restart = true) => time = restart ? t : time + t;

        public void Emit(int count) => particleCount = Mathf.Min(maxParticles, particleCount + count);
        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color) => Emit(1);
        public void Emit(EmitParams emitParams, int count) => Emit(count);

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startSize { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constant = max;
                constantMin = min;
                constantMax = max;
            }

            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public float Evaluate(float time) => constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
                colorMin = color;
                colorMax = color;
            }

            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }

            public Color Evaluate(float time) => color;

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value.color; }
            public MinMaxCurve startSpeed { get => system.startSpeed; set => system.startSpeed = value.constant; }
            public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value.constant; }
            public MinMaxCurve startLifetime { get => system.startLifetime; set => system.startLifetime = value.constant; }
            public MinMaxCurve startDelay { get => system.startDelay; set => system.startDelay = value.constant; }
            public MinMaxCurve gravityModifier { get => system.gravityModifier; set => system.gravityModifier = value.constant; }
            public float simulationSpeed { get => system.playbackSpeed; set => system.playbackSpeed = value; }
            public float duration { get => system.duration; set => system.duration = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
            public bool playOnAwake { get => system.playOnAwake; set => system.playOnAwake = value; }
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => system.simulationSpace; set => system.simulationSpace = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value.constant; }
            public float rateOverTimeMultiplier { get => system.rate; set => system.rate = value; }
            public MinMaxCurve rateOverDistance { get => default; set { } }
        }
    }
}
