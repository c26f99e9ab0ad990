// A stand-in for the engine, not the engine: components with plain state. Nothing is drawn or
// heard; animator states come from the host's Animator.Play, as there are no controller assets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        string state = "";

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        /// <summary>
        /// Sets a bool that nothing clears. In Unity, a trigger resets once a transition consumes
        /// it.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        // HOST: the state the controller is in now.
        public void Play(string stateName) => state = stateName;

        internal override Component Copy()
        {
            Animator a = (Animator)base.Copy();
            a.bools = new Dictionary<string, bool>(bools);
            a.floats = new Dictionary<string, float>(floats);
            return a;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) => this.state = state;

        public bool IsName(string name) => name == state;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing clears isPlaying in this stub, so a sound reads as playing for good once it was
        /// played while enabled. In Unity, it turns false when the clip ends or Stop is called.
        /// </summary>
        public void Play() => isPlaying |= enabled;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true here. In Unity, it turns false once the system stops.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own = new Material();
        bool shared;
        public string sortingLayerName;
        public int sortingOrder;

        // Setting shares the material; the first read after that gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (shared)
                    own = new Material { colors = new Dictionary<string, Color>(own.colors) };
                shared = false;
                return own;
            }
            set { own = value; shared = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class Sprite : Object { }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public bool HasProperty(string name) => colors.ContainsKey(name);
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live().Where(g => g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Canvas : Behaviour { }

    public class RenderTexture : Object
    {
        public int width, height;

        public RenderTexture(int width, int height) { this.width = width; this.height = height; }

        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    // Draws nothing.
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest) { }
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    // Editor drawing; does nothing.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }

    public class Image : Behaviour { public float fillAmount = 1; }

    public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
