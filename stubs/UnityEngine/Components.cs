// Stand-in for the Unity engine's rendering, GUI-element, animation, sound and particle
// components. No pixels or samples: each holds the state that the scripts set and read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
    }
    public class Font : Object { }
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Material(Shader shader) { }
        public Material(Material source) { name = source.name; color = source.color; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class Renderer : Component
    {
        Material[] materials = new Material[0];
        bool ownCopy;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; ownCopy = false; }
        }
        /// <summary>Like Unity, the first read gives this renderer its own copy of the material.</summary>
        public Material material
        {
            get
            {
                if (!ownCopy && sharedMaterial != null) { materials[0] = new Material(sharedMaterial); ownCopy = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownCopy = true; }
        }
        /// <summary>On screen: enabled, active and in front of the main camera within its view.</summary>
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                Camera cam = Camera.main;
                if (cam == null) return true;
                Vector3 p = cam.WorldToScreenPoint(transform.position);
                return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
            }
        }
        internal override void OnCloned() { materials = (Material[])materials.Clone(); ownCopy = false; }
    }
    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        internal override void OnCloned() { base.OnCloned(); positions = (Vector3[])positions.Clone(); }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class GUIElement : Behaviour
    {
        /// <summary>The element's rectangle on the screen, from its transform as Unity places it.</summary>
        public virtual Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.localScale;
            return new Rect(p.x * Screen.width - s.x * Screen.width / 2f, p.y * Screen.height - s.y * Screen.height / 2f,
                s.x * Screen.width, s.y * Screen.height);
        }
        public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
        public override Rect GetScreenRect()
        {
            Rect r = base.GetScreenRect(), inset = pixelInset;
            return new Rect(r.x + inset.x, r.y + inset.y, r.width + inset.width, r.height + inset.height);
        }
    }

    public class GUIText : GUIElement
    {
        public string text { get; set; } = "";
        public Material material { get; set; } = new Material((Shader)null);
        public Font font { get; set; }
        public Vector2 pixelOffset { get; set; }
        internal override void OnCloned() { material = new Material(material); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get { GameObject g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
        }

        /// <summary>Pinhole projection: x and y in pixels, z the depth in world units.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * local.z;
            if (Mathf.Abs(halfHeight) < 1e-6f) halfHeight = 1e-6f;
            float nx = local.x / (halfHeight * aspect), ny = local.y / halfHeight;
            return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * position.z;
            float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(nx * halfHeight * aspect, ny * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public int layer { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip == null ? 1f : clip.length; } }
        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    /// <summary>Keeps clips and states; a played state advances in time and stops at its end unless looping.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
        public void AddClip(AnimationClip clip, string name)
        {
            states[name] = new AnimationState { name = name, clip = clip, wrapMode = wrapMode };
        }
        public void RemoveClip(string name) { states.Remove(name); }
        public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { return this[name] != null && this[name].enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>Plays the state, stopping the others on its layer.</summary>
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState s in states.Values)
                if (s != state && s.layer == state.layer) s.enabled = false;
            if (!state.enabled) state.time = 0;
            state.enabled = true;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled))
            {
                s.time += dt * s.speed;
                WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if ((mode == WrapMode.Default || mode == WrapMode.Once) && (s.time >= s.length || s.time < 0)) { s.enabled = false; s.time = 0; }
            }
        }
        internal override void OnCloned() { states = states.ToDictionary(p => p.Key, p => p.Value.Copy()); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        /// <summary>The clip last started by PlayOneShot, and how many were started.</summary>
        public AudioClip lastOneShot { get; private set; }
        public int oneShots { get; private set; }
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; oneShots++; }

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            time += dt * pitch;
            if (clip != null && time >= clip.length) { if (loop) time -= clip.length; else { isPlaying = false; time = 0; } }
        }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }

    /// <summary>The legacy particle emitter: a count of live particles, emitted and aged plainly.</summary>
    public class ParticleEmitter : Component
    {
        List<float> ages = new List<float>();
        public bool emit { get; set; } = true;
        public bool enabled { get; set; } = true;
        public int particleCount { get { return ages.Count; } }
        /// <summary>Ten particles a burst or a second, each living a second.</summary>
        public void Emit() { Emit(10); }
        public void Emit(int count) { for (int i = 0; i < count; i++) ages.Add(1f); }
        internal void Advance(float dt)
        {
            for (int i = 0; i < ages.Count; i++) ages[i] -= dt;
            ages.RemoveAll(a => a <= 0);
            if (!emit || !enabled) return;
            pending += 10f * dt; // particles per second, fractions carried over
            Emit((int)pending); pending -= (int)pending;
        }
        float pending;
        internal override void OnCloned() { ages = new List<float>(ages); }
    }
    public class ParticleAnimator : Component
    {
    }

    /// <summary>Particles are only drawn, and nothing reads them back, so Emit keeps none.</summary>
    public class ParticleSystem : Component
    {
        public void Emit(int count) { }
    }
}
