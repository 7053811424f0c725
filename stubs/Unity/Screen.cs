// Stand-in for the Unity engine: Screen (a 1080x2340 phone), Application (data folder from env GAME_DATA_DIR, Android platform, Quit) and RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1080; } }

        public static int height { get { return 2340; } }

        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Application
    {
        // env GAME_DATA_DIR, else ./gamedata under the current directory; made if missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "gamedata" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void Quit()
        {
            Environment.Exit(0);
        }
    }
}
