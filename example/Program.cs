using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Loads scene_start, then reads one action a line from standard input (see README.md); the
    /// end of the input closes the player, which sends OnApplicationQuit.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.START);
            EngineHost.Frame();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    if (!HostActions.Do(line))
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.GetType().Name + ": " + e.Message);
                }
            }
            EngineHost.Quit();
        }
    }
}
