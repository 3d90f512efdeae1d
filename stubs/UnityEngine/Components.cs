// Plain stand-in for the Unity engine: components with no behaviour here (canvas, animator, audio, particles,
// trails). They hold what the game sets and report it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Components keep what the game assigns and hand it back, with small computed views on top.
    /// Canvas walks parent transforms to find its root, and Animator stores parameters in
    /// dictionaries keyed by a name hash and remembers the last state played. AudioSource derives
    /// isPlaying from game time since Play, and ParticleSystem routes its Emission and Main module
    /// structs to one shared settings object.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas { get { Transform p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
        /// <summary>
        /// Does nothing here, whereas Unity rebuilds the layout and geometry of all canvases.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time;
        public int fullPathHash { get { return hash; } }
        /// <summary>
        /// Same value as fullPathHash here; in Unity the short name hash leaves out the layer path,
        /// so the two differ.
        /// </summary>
        public int shortNameHash { get { return hash; } }
        public float normalizedTime { get { return time; } }
        /// <summary>
        /// length, speed and loop are fixed values here rather than those of the playing state as
        /// in Unity, and IsTag is always false.
        /// </summary>
        public float length { get { return 1f; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return false; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
        public bool IsTag(string tag) { return false; }
    }

    /// <summary>Keeps parameters and the last state played; no animation runs.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly HashSet<int> triggers = new HashSet<int>();
        private int currentState;
        private float currentTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
        public int layerCount { get { return 1; } }
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        public static int StringToHash(string name)
        {
            // stable FNV-1a hash of the name
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }
        /// <summary>
        /// dampTime and deltaTime are ignored: the value is set at once, where Unity moves it
        /// toward the target over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
        public void SetTrigger(int id) { triggers.Add(id); }
        public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { triggers.Remove(id); }

        /// <summary>True if the trigger was set and not reset (stand-in's own member, for tests).</summary>
        public bool IsTriggerSet(string name) { return triggers.Contains(StringToHash(name)); }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { currentState = stateNameHash; currentTime = normalizedTime; }
        /// <summary>
        /// CrossFade jumps straight to the state and IsInTransition is always false; Unity blends
        /// over the given duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration) { Play(stateHashName); }
        public void Rebind() { floats.Clear(); ints.Clear(); bools.Clear(); triggers.Clear(); currentState = 0; }
        public void Update(float deltaTime) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { hash = currentState, time = currentTime }; }
        public bool IsInTransition(int layerIndex) { return false; }
    }

    /// <summary>Keeps its clip, volume and a simulated playing state (a clip plays for its length of game time).</summary>
    public sealed class AudioSource : Behaviour
    {
        private float playStartedAt = -1f;
        private float playDelay;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }

        /// <summary>Number of Play/PlayOneShot calls (stand-in's own member, for tests).</summary>
        public int PlayCount { get; private set; }

        /// <summary>
        /// Derived from game time rather than real playback: a 2 s clip at pitch 2 started at
        /// Time.time 10 reports true until 11, and a looping clip stays playing until Stop or
        /// Pause.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (playStartedAt < 0f || clip == null || !isActiveAndEnabled) return false;
                if (loop) return true;
                float elapsed = Time.time - playStartedAt - playDelay;
                return elapsed < Math.Max(clip.length, 0f) / Math.Max(pitch, 0.01f) || elapsed < 0f;
            }
        }

        public void Play() { PlayDelayed(0f); }
        public void Play(ulong delay) { PlayDelayed(delay / 44100f); }
        public void PlayDelayed(float delay) { playStartedAt = Time.time; playDelay = delay; PlayCount++; }
        public void PlayScheduled(double time) { PlayDelayed(0f); }
        public void PlayOneShot(AudioClip c) { PlayCount++; }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayCount++; }
        public void Stop() { playStartedAt = -1f; }
        /// <summary>
        /// Pause clears the play state like Stop, and UnPause does nothing, so playback cannot
        /// resume; Unity keeps the position and resumes from it.
        /// </summary>
        public void Pause() { playStartedAt = -1f; }
        public void UnPause() { }
        /// <summary>
        /// Both overloads do nothing, where Unity creates a temporary audio source at the position
        /// to play the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    [Serializable]
    public struct MinMaxCurve
    {
        private ParticleSystemCurveMode m_Mode;
        private float m_CurveMultiplier;
        private AnimationCurve m_CurveMin;
        private AnimationCurve m_CurveMax;
        private float m_ConstantMin;
        private float m_ConstantMax;

        public MinMaxCurve(float constant) : this() { m_Mode = ParticleSystemCurveMode.Constant; m_ConstantMax = constant; m_ConstantMin = constant; }
        public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { m_Mode = ParticleSystemCurveMode.Curve; m_CurveMultiplier = multiplier; m_CurveMax = curve; }
        public MinMaxCurve(float min, float max) : this() { m_Mode = ParticleSystemCurveMode.TwoConstants; m_ConstantMin = min; m_ConstantMax = max; }

        public ParticleSystemCurveMode mode { get { return m_Mode; } set { m_Mode = value; } }
        public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
        public float constantMin { get { return m_ConstantMin; } set { m_ConstantMin = value; } }
        public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
        public float curveMultiplier { get { return m_CurveMultiplier; } set { m_CurveMultiplier = value; } }
        public AnimationCurve curve { get { return m_CurveMax; } set { m_CurveMax = value; } }
        public AnimationCurve curveMin { get { return m_CurveMin; } set { m_CurveMin = value; } }
        public AnimationCurve curveMax { get { return m_CurveMax; } set { m_CurveMax = value; } }

        public float Evaluate(float time) { return Evaluate(time, 1f); }

        public float Evaluate(float time, float lerpFactor)
        {
            switch (m_Mode)
            {
                case ParticleSystemCurveMode.Constant: return m_ConstantMax;
                case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(m_ConstantMin, m_ConstantMax, lerpFactor);
                case ParticleSystemCurveMode.Curve: return m_CurveMax == null ? 0f : m_CurveMax.Evaluate(time) * m_CurveMultiplier;
                default:
                    float a = m_CurveMin == null ? 0f : m_CurveMin.Evaluate(time);
                    float b = m_CurveMax == null ? 0f : m_CurveMax.Evaluate(time);
                    return Mathf.Lerp(a, b, lerpFactor) * m_CurveMultiplier;
            }
        }

        public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
    }

    /// <summary>Keeps its settings and a playing flag; no particles are simulated.</summary>
    public sealed class ParticleSystem : Component
    {
        private readonly ParticleSystemData data = new ParticleSystemData();

        internal sealed class ParticleSystemData
        {
            public MinMaxCurve rateOverTime = new MinMaxCurve(10f);
            public MinMaxCurve rateOverDistance = new MinMaxCurve(0f);
            public bool emissionEnabled = true;
            public float duration = 5f;
            public bool loop = true;
            public bool playOnAwake = true;
            public Color startColor = Color.white;
            public MinMaxCurve startSize = new MinMaxCurve(1f);
            public MinMaxCurve startSpeed = new MinMaxCurve(5f);
            public MinMaxCurve startLifetime = new MinMaxCurve(5f);
            public float simulationSpeed = 1f;
            public int maxParticles = 1000;
        }

        public struct EmissionModule
        {
            internal ParticleSystemData d;
            public bool enabled { get { return d.emissionEnabled; } set { d.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return d.rateOverTime; } set { d.rateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return d.rateOverTime.constant; } set { MinMaxCurve c = d.rateOverTime; c.constant = value; d.rateOverTime = c; } }
            public MinMaxCurve rateOverDistance { get { return d.rateOverDistance; } set { d.rateOverDistance = value; } }
        }

        public struct MainModule
        {
            internal ParticleSystemData d;
            public float duration { get { return d.duration; } set { d.duration = value; } }
            public bool loop { get { return d.loop; } set { d.loop = value; } }
            public bool playOnAwake { get { return d.playOnAwake; } set { d.playOnAwake = value; } }
            public MinMaxGradient startColor { get { return new MinMaxGradient(d.startColor); } set { d.startColor = value.color; } }
            public MinMaxCurve startSize { get { return d.startSize; } set { d.startSize = value; } }
            public MinMaxCurve startSpeed { get { return d.startSpeed; } set { d.startSpeed = value; } }
            public MinMaxCurve startLifetime { get { return d.startLifetime; } set { d.startLifetime = value; } }
            public float simulationSpeed { get { return d.simulationSpeed; } set { d.simulationSpeed = value; } }
            public int maxParticles { get { return d.maxParticles; } set { d.maxParticles = value; } }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        private bool playing;
        private int emitted;

        public EmissionModule emission { get { return new EmissionModule { d = data }; } }
        public MainModule main { get { return new MainModule { d = data }; } }
        public bool isPlaying { get { return playing && gameObject != null && gameObject.activeInHierarchy; } }
        public bool isStopped { get { return !playing; } }
        public bool isPaused { get { return false; } }
        public bool isEmitting { get { return isPlaying && data.emissionEnabled; } }
        public int particleCount { get { return emitted; } }
        public float time { get; set; }

        public void Play() { Play(true); }
        /// <summary>
        /// withChildren is ignored, so child systems are not started or stopped as in Unity.
        /// </summary>
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { playing = false; }
        /// <summary>
        /// Pause just clears the playing flag, so isStopped turns true and isPaused stays false,
        /// unlike Unity.
        /// </summary>
        public void Pause() { playing = false; }
        public void Clear() { emitted = 0; }
        public void Clear(bool withChildren) { emitted = 0; }
        /// <summary>
        /// Only counts: particleCount grows until Clear, with no lifetime ending particles as in
        /// Unity.
        /// </summary>
        public void Emit(int count) { emitted += Math.Max(0, count); }
        public void Simulate(float t) { time += t; }
        public bool IsAlive() { return playing; }
        public bool IsAlive(bool withChildren) { return playing; }
    }

    public sealed class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float time { get; set; } = 5f;
        public bool emitting { get; set; } = true;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, Math.Max(0, value)); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        /// <summary>
        /// Replaces the whole array, so positionCount becomes the array length; Unity keeps
        /// positionCount and copies at most that many points.
        /// </summary>
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
}
