// Stand-in for Unity's UnityEngine assets and built-in components (engine not available here): blank textures,
// sprites, materials, clips and bundles; Renderer, Animator, Canvas, Camera, CanvasRenderer, CanvasGroup, AudioSource hold state only;
// Inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] data = new byte[0];

        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads the size from PNG or JPEG bytes; nothing is decoded further.
        public bool LoadImage(byte[] bytes) => LoadImage(bytes, false);

        public bool LoadImage(byte[] bytes, bool markNonReadable)
        {
            if (bytes == null || bytes.Length < 24) return false;
            if (bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            else if (bytes[0] == 0xFF && bytes[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < bytes.Length && bytes[i] == 0xFF)
                {
                    byte marker = bytes[i + 1];
                    int len = (bytes[i + 2] << 8) | bytes[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        height = (bytes[i + 5] << 8) | bytes[i + 6];
                        width = (bytes[i + 7] << 8) | bytes[i + 8];
                        break;
                    }
                    i += 2 + len;
                }
            }
            else return false;
            data = bytes;
            return true;
        }

        /// <summary>
        /// Does nothing here; in Unity, Apply uploads pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        /// <summary>
        /// pixelsPerUnit is ignored here, while Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture?.name ?? "" };
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
        /// <summary>
        /// Always returns a new shader with that name, while Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        internal Material() { shader = new Shader { name = "Default" }; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get; set; } = new Material[0];
        /// <summary>
        /// materials and material return the shared array and its first entry here, while Unity
        /// hands out per-renderer copies.
        /// </summary>
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Animator : Behaviour
    {
        internal string state = "";
        internal int layer;
        internal float normalizedTime;

        public float speed { get; set; } = 1f;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.layer = layer;
            this.normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera found counts as main here, while Unity picks an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public bool orthographic { get; set; } = true;

        // Pixels from the centre of the screen, depth kept.
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        /// <summary>
        /// The camera's own position and size are ignored here, unlike Unity.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }

        // A root canvas covers the screen.
        internal override void OnAttached()
        {
            if (transform.parent == null && transform is RectTransform rt) rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    public sealed class CanvasRenderer : Component
    {
        float alpha = 1f;
        public float GetAlpha() => alpha;
        public void SetAlpha(float alpha) => this.alpha = alpha;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    // A device: records what would be played, plays nothing.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public List<AudioClip> PlayedClips { get; } = new List<AudioClip>();

        public void Play() { isPlaying = true; PlayedClips.Add(clip); }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) => PlayedClips.Add(clip);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = type.Name;
            Engine.FillAsset(o);
            return o;
        }
    }

    public struct Hash128
    {
        readonly string value;
        Hash128(string value) { this.value = value; }
        public bool isValid => !string.IsNullOrEmpty(value) && value.Trim('0').Length > 0;
        /// <summary>
        /// The text is kept lowercased rather than parsed as hex as Unity does, so hashes compare
        /// by their exact text.
        /// </summary>
        public static Hash128 Parse(string hashString) => new Hash128((hashString ?? "").ToLowerInvariant());
        public override string ToString() => value ?? "00000000000000000000000000000000";
        public static bool operator ==(Hash128 a, Hash128 b) => a.ToString() == b.ToString();
        public static bool operator !=(Hash128 a, Hash128 b) => !(a == b);
        public override bool Equals(object obj) => obj is Hash128 h && h == this;
        public override int GetHashCode() => ToString().GetHashCode();
    }

    // Bundles carry no assets here: loading a named asset gives a blank instance of the asked type.
    public sealed class AssetBundle : Object
    {
        internal AssetBundle() { }

        public static AssetBundle LoadFromFile(string path) => System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileName(path) } : null;
        public static AssetBundle LoadFromMemory(byte[] binary) => binary == null || binary.Length == 0 ? null : new AssetBundle();

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Resources.Load(name, type);
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        /// <summary>
        /// The asset is loaded before the request is returned, where Unity loads it in the
        /// background.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type) };
        /// <summary>
        /// Always empty here; Unity lists the bundle's asset names.
        /// </summary>
        public string[] GetAllAssetNames() => new string[0];
        public string[] GetAllScenePaths() => new string[0];
        /// <summary>
        /// The flag is ignored here; Unity with true also unloads every asset loaded from the
        /// bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => Engine.DestroyNow(this);
    }

    public sealed class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, string> hashes = new Dictionary<string, string>();
        internal AssetBundleManifest() { }

        public string[] GetAllAssetBundles() => new List<string>(hashes.Keys).ToArray();
        /// <summary>
        /// No bundle has dependencies here; Unity reads them from the manifest.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
        public string[] GetDirectDependencies(string assetBundleName) => new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => Hash128.Parse(hashes.TryGetValue(assetBundleName, out string h) ? h : "");
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets => asset == null ? new Object[0] : new[] { asset };
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    // AddComponent adds the required components first.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Networking
{
    // Imported by project files; nothing of it is used.
    public static class NetworkingMarker { }
}

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute { }
}
