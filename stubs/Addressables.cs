// Stand-in for Unity Addressables: the sprites a label holds are listed in a catalog file of
// "label name" lines that ships with the project; each listed sprite is a blank placeholder. A load
// calls back once a sprite over the next frames and completes on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetLabelReference
    {
        public string labelString;
    }

    public static class Addressables
    {
        private static readonly string CatalogPath = Path.Combine(AppContext.BaseDirectory, "catalog.txt");

        /// <summary>
        /// How many sprites a running load hands on in one frame.
        /// </summary>
        private const int SpritesPerFrame = 50;

        private static readonly Texture2D s_Blank = new Texture2D(8, 8, Color.white);
        private static Dictionary<string, List<string>> s_Labels;
        private static readonly List<Func<bool>> s_Running = new List<Func<bool>>();

        private static Dictionary<string, List<string>> Labels
        {
            get
            {
                if (s_Labels == null)
                {
                    s_Labels = new Dictionary<string, List<string>>();
                    foreach (var line in File.ReadAllLines(CatalogPath).Where(l => l.Contains(' ') && !l.StartsWith("#")))
                    {
                        var parts = line.Split(' ', 2);
                        if (!s_Labels.TryGetValue(parts[0], out var names))
                        {
                            s_Labels[parts[0]] = names = new List<string>();
                        }
                        names.Add(parts[1].Trim());
                    }
                }
                return s_Labels;
            }
        }

        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback) where TObject : Sprite
        {
            var label = key is AssetLabelReference r ? r.labelString : (string)key;
            var names = Labels.TryGetValue(label, out var n) ? n : new List<string>();
            var result = new List<TObject>();
            var handle = new AsyncOperationHandle<IList<TObject>>();
            s_Running.Add(() =>
            {
                if (result.Count == names.Count)
                {
                    handle.Complete(result);
                    return true;
                }
                foreach (var name in names.Skip(result.Count).Take(SpritesPerFrame).ToList())
                {
                    var sp = (TObject)new Sprite(name, s_Blank);
                    result.Add(sp);
                    callback?.Invoke(sp);
                }
                return false;
            });
            return handle;
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key) where TObject : Sprite
        {
            var name = (string)key;
            var handle = new AsyncOperationHandle<TObject>();
            s_Running.Add(() =>
            {
                handle.Complete(Labels.Values.Any(l => l.Contains(name)) ? (TObject)new Sprite(name, s_Blank) : null);
                return true;
            });
            return handle;
        }

        public static void Release<TObject>(TObject obj)
        {
        }

        internal static void Step()
        {
            foreach (var op in s_Running.ToArray())
            {
                if (op())
                {
                    s_Running.Remove(op);
                }
            }
        }

        internal static void Clear() => s_Running.Clear();
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public class AsyncOperationHandle
    {
        private Action<AsyncOperationHandle> m_Completed;

        public object Result { get; protected set; }

        public event Action<AsyncOperationHandle> Completed
        {
            add => m_Completed += value;
            remove => m_Completed -= value;
        }

        internal virtual void Complete(object result)
        {
            Result = result;
            m_Completed?.Invoke(this);
        }
    }

    public class AsyncOperationHandle<TObject> : AsyncOperationHandle
    {
        private Action<AsyncOperationHandle<TObject>> m_CompletedTyped;

        public new TObject Result => (TObject)base.Result;

        public new event Action<AsyncOperationHandle<TObject>> Completed
        {
            add => m_CompletedTyped += value;
            remove => m_CompletedTyped -= value;
        }

        internal override void Complete(object result)
        {
            base.Complete(result);
            m_CompletedTyped?.Invoke(this);
        }
    }
}
