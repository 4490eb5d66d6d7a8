// Stand-in for the Unity engine (UnityEngine): Application, RuntimePlatform and Debug; no renderer.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "persistent");

        // The host sets the data folder; it exists as soon as it is set, as Unity's does.
        public static string persistentDataPath
        {
            get => dataPath;
            set { dataPath = value; Directory.CreateDirectory(value); }
        }

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
    }
}
