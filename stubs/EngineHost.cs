// Stand-in for the Unity player loop. The host (the example, the tests) registers a builder for each
// scene name, loads a scene, runs frames, delivers input and pointer events, and quits. Each frame:
// pending Start calls, FixedUpdate steps at 50 Hz with 2D trigger checks, Update, tweens, asset
// loads, then the destroys asked for during the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const float FIXED_DELTA_TIME = 0.02f;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly HashSet<GameObject> s_Kept = new HashSet<GameObject>();
        private static readonly List<GameObject> s_ToDestroy = new List<GameObject>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Every line Debug.Log has written since the last Reset.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        public static bool EchoLog = true;

        public static IEnumerable<GameObject> Objects => s_Objects.ToArray();

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static void KeepOnLoad(GameObject go) => s_Kept.Add(Root(go));

        private static GameObject Root(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }

        internal static void LoadScene(string name)
        {
            if (!s_Scenes.TryGetValue(name, out var build))
            {
                throw new ArgumentException("Scene '" + name + "' is not registered with the host");
            }
            foreach (var go in s_Objects.ToArray())
            {
                if (!s_Kept.Contains(Root(go)))
                {
                    DestroyNow(go);
                }
            }
            s_Contacts.Clear();
            // The scene is built at once in this stub, while Unity's SceneManager.LoadScene
            // finishes loading in the next frame.
            build();
        }

        /// <summary>
        /// Awake on each behaviour of go and its children that has not woken yet, parents first.
        /// </summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    // No OnEnable follows Awake in this stub, unlike Unity, which calls it on each
                    // enabled behaviour right after Awake.
                    mb.Call("Awake");
                }
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        private static IEnumerable<MonoBehaviour> ActiveBehaviours()
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.m_Components.ToArray())
                {
                    // Only activity, waking and destruction are checked, so no enabled flag keeps
                    // a behaviour from Start, FixedUpdate or Update in this stub, as it does in
                    // Unity.
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        yield return mb;
                    }
                }
            }
        }

        public static void Frame()
        {
            foreach (var mb in ActiveBehaviours().ToArray())
            {
                if (!mb.m_Started && mb.gameObject.activeInHierarchy)
                {
                    mb.m_Started = true;
                    mb.Call("Start");
                }
            }

            // Every frame is one fixed step long, so each runs one FixedUpdate step.
            foreach (var mb in ActiveBehaviours().ToArray())
            {
                if (mb.m_Started)
                {
                    mb.Call("FixedUpdate");
                }
            }
            CheckTriggers();

            Time.time += FIXED_DELTA_TIME;
            foreach (var mb in ActiveBehaviours().ToArray())
            {
                if (mb.m_Started && mb.gameObject.activeInHierarchy)
                {
                    mb.Call("Update");
                }
            }
            DG.Tweening.DOTween.Step(FIXED_DELTA_TIME);
            AddressableAssets.Addressables.Step();

            foreach (var o in s_ToDestroy.ToArray())
            {
                DestroyNow(o);
            }
            s_ToDestroy.Clear();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            var frames = (int)Math.Round(seconds / FIXED_DELTA_TIME);
            for (var i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// OnApplicationQuit on every live behaviour, as the player sends it before closing.
        /// </summary>
        public static void Quit()
        {
            foreach (var go in s_Objects.ToArray())
            {
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Awoken)
                    {
                        mb.Call("OnApplicationQuit");
                    }
                }
            }
        }

        /// <summary>
        /// Destroys every object, kept ones too, and starts time, input, tweens and the log anew.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
            {
                DestroyNow(go);
            }
            s_Kept.Clear();
            s_ToDestroy.Clear();
            s_Contacts.Clear();
            Time.time = 0;
            Log.Clear();
            Input.Clear();
            DG.Tweening.DOTween.Clear();
            AddressableAssets.Addressables.Clear();
            EventSystem.current.currentSelectedGameObject = null;
        }

        internal static void DestroyLater(GameObject go) => s_ToDestroy.Add(go);

        private static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            foreach (var child in go.transform.m_Children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            go.transform.SetParent(null);
            // No OnDisable or OnDestroy is sent in this stub, while Unity calls them on the
            // behaviours it destroys.
            go.m_Destroyed = true;
            foreach (var comp in go.m_Components)
            {
                comp.m_Destroyed = true;
            }
            s_Objects.Remove(go);
            s_Kept.Remove(go);
        }

        private static void CheckTriggers()
        {
            // Only the first Collider2D of each object takes part in this stub, while Unity checks
            // each collider of an object on its own.
            var colliders = s_Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var pair in now.Where(p => !s_Contacts.Contains(p)).ToList())
            {
                SendTrigger("OnTriggerEnter2D", pair);
            }
            foreach (var pair in s_Contacts.Where(p => !now.Contains(p)).ToList())
            {
                SendTrigger("OnTriggerExit2D", pair);
            }
            s_Contacts.Clear();
            s_Contacts.UnionWith(now);
        }

        private static void SendTrigger(string method, (Collider2D a, Collider2D b) pair)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self == null || other == null)
                {
                    continue;
                }
                foreach (var c in self.gameObject.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_Awoken)
                    {
                        mb.Call(method, other);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one pointer or drag event to every component of go that handles it, as the event
        /// system does.
        /// </summary>
        public static void Send<THandler>(GameObject go, Vector2 position, Action<THandler, PointerEventData> call)
        {
            var data = new PointerEventData(EventSystem.current) { position = position };
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is THandler h)
                {
                    call(h, data);
                }
            }
        }

        /// <summary>
        /// A drag as a user gives it: press at the object's centre, move by offset, a frame, release.
        /// </summary>
        public static void Drag(GameObject go, Vector2 offset)
        {
            var start = (Vector2)go.transform.position;
            Send<IBeginDragHandler>(go, start, (h, d) => h.OnBeginDrag(d));
            Send<IDragHandler>(go, start + offset, (h, d) => h.OnDrag(d));
            Frame();
            Send<IEndDragHandler>(go, start + offset, (h, d) => h.OnEndDrag(d));
        }
    }
}
