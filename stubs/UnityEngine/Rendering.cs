// Stands in for Unity's display side (UnityEngine.Camera, Canvas, renderers, materials, textures, sprites,
// audio, particles, Gizmos, GUI, Android bridge): plain holders of values, nothing is drawn or heard.
using System;
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        // The camera of the object tagged MainCamera, else of the scene's "Main Camera" (a placeholder if there is none).
        public static Camera main
        {
            // Unity gives null when no camera is tagged MainCamera; this stub retags the object
            // named Main Camera and adds a Camera.
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                if (go == null) { go = GameObject.Find("Main Camera"); go.tag = "MainCamera"; }
                return go.GetComponent<Camera>() ?? go.AddComponent<Camera>();
            }
        }
        // A pinhole projection over the screen: x, y in pixels, z the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3(Screen.width / 2f + l.x * f / z, Screen.height / 2f + l.y * f / z, l.z);
        }
    }
    public class Canvas : Behaviour { public Camera worldCamera; }

    public class Texture2D : Object { }
    public class Material : Object
    {
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        /// <summary>
        /// Ignored here, so mainTextureOffset stays; Unity applies it to the named texture.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { }
        public void SetTextureScale(string name, Vector2 value) { }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }
    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh; }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
        public void SetWidth(float start, float end) { }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float dopplerLevel = 1;
        [NonSerialized] bool playing, paused; [NonSerialized] float start;
        // A clip sounds for a nominal 1 s unless it loops.
        public bool isPlaying => playing && (loop || Time.time - start < 1);
        public void Play() { playing = clip != null; paused = false; start = Time.time; }
        public void Stop() { playing = paused = false; }
        public void Pause() { if (isPlaying) { paused = true; playing = false; start = Time.time - start; } }
        // Resumes only what Pause stopped while it still sounded.
        public void UnPause() { if (paused) { playing = true; start = Time.time - start; } paused = false; }
    }
    public class ParticleSystem : Component { public void Play() { } }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
    public static class GUI { public static Color color = Color.white; }
    public static class GUILayout { public static void Label(string text) { } }
    public class AndroidJavaObject { }
}
