// Stand-in for the Unity engine: Resources.Load of text assets from the Resources folder beside the built game, and TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // "Data/config" is Resources/Data/config.* (any extension); null when there is no such file.
        public static Object Load(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            if (!Directory.Exists(dir))
                return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
            if (files.Length == 0)
                return null;
            Array.Sort(files, StringComparer.Ordinal);
            return new TextAsset(File.ReadAllText(files[0]));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
