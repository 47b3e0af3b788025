// Stand-in for the Unity engine: rendering, physics, audio and animation components are placeholders
// that keep what the game sets on them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { public int width { get; set; } = 2; public int height { get; set; } = 2; }
    public class Texture2D : Texture
    {
        public Texture2D(int w, int h) { width = w; height = h; }
        /// <summary>
        /// Returns true for any non-empty data without decoding it, and width and height stay as
        /// they were; Unity decodes PNG or JPG data, resizes the texture to fit and returns false
        /// for data it can't read.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public void Apply() { }
    }
    /// <summary>
    /// Always returns a new shader with that name, whereas Unity returns null for a shader it can't
    /// find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        Material() { }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m?.shader; color = m?.color ?? Color.white; }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out object v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out object v) ? (float)v : 0f;
        public void SetTexture(string n, Texture t) => props[n] = t;
        /// <summary>
        /// True for every name, while Unity answers by the material's shader.
        /// </summary>
        public bool HasProperty(string n) => true;
    }
    public class Mesh : Object { }
    public class Sprite : Object { }
    /// <summary>
    /// Always 0, where Unity gives the clip's real length in seconds.
    /// </summary>
    public class AudioClip : Object { public float length => 0f; }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material((Shader)null);
        public Material sharedMaterial { get => material; set => material = value; }
        /// <summary>
        /// Holds only one material, and material and sharedMaterial are the same object; Unity
        /// keeps one per submesh and gives an instance copy from material.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        /// <summary>
        /// A one-unit box at the object's position whatever its mesh or scale, unlike Unity's
        /// bounds of the rendered mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class ParticleRenderer : Renderer { }
    public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } public void SetVertexCount(int n) { } public void SetWidth(float a, float b) { } }
    public class TrailRenderer : Renderer { public float time { get; set; } }
    public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get; set; } }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }
    public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
    public class CapsuleCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; }
    public class MeshCollider : Collider { }
    public class CharacterController : Collider { public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; public Vector3 center { get; set; } }
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>() is Camera[] cams ? Array.Find(cams, c => c.CompareTag("MainCamera")) : null;
        public static Camera current => main;
        public static Camera[] allCameras => FindObjectsOfType<Camera>();
        public float fieldOfView { get; set; } = 60f;
        // Fields, so a bundle's camera (the UI root's) can be orthographic.
        public float orthographicSize = 5f;
        public bool orthographic;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public float aspect => (float)Screen.width / Screen.height;
        public Color backgroundColor { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>A pinhole projection from the camera's transform.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformPoint(p);
            if (orthographic) return new Vector3(Screen.width * (0.5f + v.x / (2f * orthographicSize * aspect)), Screen.height * (0.5f + v.y / (2f * orthographicSize)), v.z);
            float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(v.z) < 1E-5f ? 1E-5f : v.z;
            return new Vector3(Screen.width * (0.5f + 0.5f * f * v.x / (z * aspect)), Screen.height * (0.5f + 0.5f * f * v.y / z), v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            if (orthographic) return transform.TransformPoint(new Vector3((s.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (s.y / Screen.height - 0.5f) * 2f * orthographicSize, s.z));
            float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return transform.TransformPoint(new Vector3((s.x / Screen.width - 0.5f) * 2f * s.z * aspect / f, (s.y / Screen.height - 0.5f) * 2f * s.z / f, s.z));
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Ray ScreenPointToRay(Vector3 s) { Vector3 p = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)); return new Ray(transform.position, p - transform.position); }
    }

    public struct Ray
    {
        public Vector3 origin; Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
        public Vector3 direction { get => dir; set => dir = value.normalized; }
        public Vector3 GetPoint(float d) => origin + dir * d;
    }

    public class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float v) { }
    }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float duration { get; set; } = 1f;
        public bool loop { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Clear() { }
        public void Simulate(float t) { }
    }
    public class Animation : Behaviour, IEnumerable
    {
        public bool isPlaying { get; private set; }
        public string playing { get; private set; }
        public AnimationClip clip { get; set; }
        public bool Play() => isPlaying = true;
        public bool Play(string name) { playing = name; return isPlaying = true; }
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float t) => Play(name);
        public void Stop() => isPlaying = false;
        public bool IsPlaying(string name) => isPlaying && playing == name;
        /// <summary>
        /// Yields nothing, whereas Unity's Animation enumerates its animation states.
        /// </summary>
        public IEnumerator GetEnumerator() { yield break; }
    }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }
    /// <summary>An IMGUI skin: a named asset the game keeps and looks up by name.</summary>
    public class GUISkin : Object { }
}
