// Stand-ins for Unity's services the scripts call: Time, Screen, Input, Debug, PlayerPrefs (string
// keys kept in a file), Sprite and Texture2D (pixels in memory), Collider2D (a box the size of its
// RectTransform), CanvasGroup, SceneManager, UnityEvent and the EventSystems interfaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => EngineHost.FIXED_DELTA_TIME;
    }

    public static class Screen
    {
        public static int width { get; } = 1024;
        public static int height { get; } = 768;
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
    }

    /// <summary>
    /// Key and mouse state that the host sets; a key's down and up are seen in the frame after the
    /// host's change.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static bool s_Mouse;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode k) => s_Held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => s_Down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => s_Up.Contains(k);
        public static bool GetMouseButton(int button) => button == 0 && s_Mouse;

        public static void SetKey(KeyCode k, bool held)
        {
            if (held && s_Held.Add(k))
            {
                s_Down.Add(k);
            }
            else if (!held && s_Held.Remove(k))
            {
                s_Up.Add(k);
            }
        }

        public static void SetMouse(Vector2 position, bool held)
        {
            mousePosition = position;
            s_Mouse = held;
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void Clear()
        {
            s_Held.Clear();
            EndFrame();
            s_Mouse = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            var line = message?.ToString();
            EngineHost.Log.Add(line);
            if (EngineHost.EchoLog)
            {
                Console.WriteLine(line);
            }
        }
    }

    /// <summary>
    /// String values kept in a file of "key=value" lines (newlines escaped); Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        private static Dictionary<string, string> s_Values;
        private static string s_LoadedPath;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null || s_LoadedPath != FilePath)
                {
                    s_LoadedPath = FilePath;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            var i = line.IndexOf('=');
                            if (i > 0)
                            {
                                s_Values[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        public static void SetString(string key, string value) => Values[key] = value;

        public static string GetString(string key, string defaultValue = "")
            => Values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

        public static int GetInt(string key, int defaultValue = 0)
            => Values.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static float GetFloat(string key, float defaultValue = 0)
            => Values.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n")));
        }
    }

    public class Texture2D : Object
    {
        private readonly Color[] m_Pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, Color fill)
        {
            this.width = width;
            this.height = height;
            m_Pixels = Enumerable.Repeat(fill, width * height).ToArray();
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color c) => m_Pixels[y * width + x] = c;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; }

        public Sprite(string name, Texture2D texture)
        {
            this.name = name;
            this.texture = texture;
        }
    }

    /// <summary>
    /// A trigger box the size of its object's RectTransform; no rigid bodies.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal bool Overlaps(Collider2D other)
        {
            var a = (RectTransform)transform;
            var b = (RectTransform)other.transform;
            var d = (Vector2)(a.position - b.position);
            return Math.Abs(d.x) * 2 < a.sizeDelta.x + b.sizeDelta.x && Math.Abs(d.y) * 2 < a.sizeDelta.y + b.sizeDelta.y;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Unloads every object not kept with DontDestroyOnLoad, then builds the named scene with
        /// the builder the host registered.
        /// </summary>
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> m_Listeners = new List<Action>();

        public void AddListener(Action a) => m_Listeners.Add(a);

        public void Invoke()
        {
            foreach (var a in m_Listeners.ToArray())
            {
                a();
            }
        }
    }

    public class UnityEvent<T>
    {
        private readonly List<Action<T>> m_Listeners = new List<Action<T>>();

        public void AddListener(Action<T> a) => m_Listeners.Add(a);

        public void Invoke(T v)
        {
            foreach (var a in m_Listeners.ToArray())
            {
                a(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; set; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
