using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts each test as a new run of the example: fresh saved values, scene_start loaded and
    /// one frame run; actions go through the example's HostActions.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        private readonly string m_Prefs = Path.GetTempFileName();

        protected SceneTest()
        {
            EngineHost.Reset();
            EngineHost.EchoLog = false;
            PlayerPrefs.FilePath = m_Prefs;
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.START);
            EngineHost.Frame();
        }

        public void Dispose()
        {
            File.Delete(m_Prefs);
        }

        protected static void Do(params string[] actions)
        {
            foreach (var a in actions)
            {
                HostActions.Do(a);
            }
        }

        /// <summary>
        /// The participant entry, then the actions, as a user opens a scene from the selection.
        /// </summary>
        protected static void DoAfterEntry(params string[] actions)
        {
            Do("type CountryField TW", "type NameField Amy", "click NextBtn");
            Do(actions);
        }

        protected static GameObject Obj(string name) => HostActions.Find(name);

        protected static T Get<T>(string name) => Obj(name).GetComponent<T>();

        protected static string Text(string name) => Get<Text>(name).text;

        protected static Vector2 Pos(string name) => ((RectTransform)Obj(name).transform).anchoredPosition;

        protected static bool Logged(string line) => EngineHost.Log.Contains(line);
    }
}
