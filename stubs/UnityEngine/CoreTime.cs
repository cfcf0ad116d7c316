// Stand-in for the Unity engine's Time and Application, written from the game's callers; no
// engine source. A frame lasts 1/50 s (Application.targetFrameRate 50).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Host.FrameLength; } }
        public static float fixedDeltaTime { get { return Host.FrameLength; } }
        public static float time { get { return (float)Host.Now; } }
        public static float timeSinceLevelLoad { get { return (float)(Host.Now - Host.LevelLoadTime); } }
        public static int frameCount { get { return Host.FrameCount; } }
    }

    public static class Application
    {
        public static int targetFrameRate = 50;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isMobilePlatform { get; internal set; }

        public static void LoadLevel(string name) { Host.RequestLevel(name); }
        public static void LoadLevel(int index) { Host.RequestLevel(Host.LevelName(index)); }
        public static void Quit() { Host.QuitRequested = true; }

        // The game's data folder: beside the built assembly.
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        // Settings, metrics and saves live here; the environment variable GAME_PERSISTENT_DATA_PATH
        // points it elsewhere (tests use a temporary folder).
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
