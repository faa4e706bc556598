// Stand-in for the Unity engine (UnityEngine): screen, application, input, resources, audio, renderers and Social.
// The renderer and the devices are not rebuilt: what would be seen or heard is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1242;
        public static int height { get; set; } = 2208;
        public static float dpi { get; set; } = 401f;
    }

    public enum SystemLanguage { Chinese, English }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; set; } = ".";
        /// <summary>
        /// This stub always reports English, whatever the machine's language; Unity's
        /// Application.systemLanguage reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// This stub only prints the address, where Unity's OpenURL opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[log] " + message); }
    }

    /// <summary>Mouse button 0 only; the host sets its state before each frame with SetMouse.</summary>
    public static class Input
    {
        static bool held, was_held;
        public static Vector3 mousePosition { get; private set; }
        public static void SetMouse(bool pressed, Vector3 position) { held = pressed; mousePosition = position; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !was_held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && was_held; }
        internal static void endFrame() { was_held = held; }
    }

    public class TextAsset : Object { public string text; }
    public class AudioClip : Object { }
    public class Sprite : Object { }

    /// <summary>Reads Resources/&lt;path&gt;.* beside the running program; a prefab is read from the stand-in's JSON form.</summary>
    public static class Resources
    {
        static string find(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return new[] { ".prefab", ".json", ".txt", ".wav", ".png" }.Select(e => file + e).FirstOrDefault(File.Exists);
        }

        public static Object Load(string path)
        {
            string file = find(path);
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".prefab":
                    using (var doc = JsonDocument.Parse(File.ReadAllText(file))) return prefab(doc.RootElement, null);
                case ".wav": return new AudioClip { name = name };
                case ".png": return new Sprite { name = name };
                default: return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        /// <summary>
        /// Returns at most the single asset found at the path itself; Unity's LoadAll returns every
        /// asset of the type at that path, including a folder's contents.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        static GameObject prefab(JsonElement node, Transform parent)
        {
            var go = new GameObject(node.GetProperty("name").GetString(), true);
            if (node.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                    go.AddComponent(typeof(Object).Assembly.GetTypes().First(t => t.Name == c.GetString() && typeof(Component).IsAssignableFrom(t)));
            if (node.TryGetProperty("active", out JsonElement active)) go.SetActive(active.GetBoolean());
            if (parent != null)
            {
                go.transform.parent_ref = parent;
                parent.children.Add(go.transform);
            }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) prefab(child, go.transform);
            return go;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true after a non-looping clip would have ended, until Stop is called; in
        /// Unity it turns false when playback finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) Console.WriteLine("[audio] " + clip.name + (loop ? " (loop)" : ""));
        }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) Console.WriteLine("[audio] " + clip.name); }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public class Camera : Behaviour
    {
        static Camera main_camera;
        /// <summary>
        /// Builds a camera when none exists; Unity's Camera.main gives null when no enabled camera
        /// is tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return main_camera != null ? main_camera : (main_camera = new GameObject("Main Camera").AddComponent<Camera>()); }
        }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public bool pixelPerfect;
        public float planeDistance = 100f;
    }

    public class CanvasGroup : Behaviour { public float alpha = 1f; public bool blocksRaycasts = true; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Material : Object
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class MeshRenderer : Renderer
    {
        Material own;
        /// <summary>Each renderer gets its own material on first use, as in Unity.</summary>
        public Material material { get { return own ?? (own = new Material { name = "material" }); } }
        internal override Component clone() { var c = (MeshRenderer)base.clone(); c.own = null; return c; }
    }

    /// <summary>The game-services leaderboard is not rebuilt: each board keeps the best score reported to it.</summary>
    public static class Social
    {
        static SortedDictionary<string, long> boards = new SortedDictionary<string, long>();
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = boards.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            if (callback != null) callback(true);
        }
        public static void ShowLeaderboardUI()
        {
            foreach (var board in boards) Console.WriteLine("[leaderboard] " + board.Key + ": " + board.Value);
        }
    }
}
