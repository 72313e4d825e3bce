// Stand-in of the Unity engine: Resources, loading files from EngineHost.ResourcesFolder (text as TextAsset, other types as blank placeholders).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", "" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>A text file (any of Unity's text extensions, or none) comes back as a TextAsset when the type allows it;
        /// a GameObject, Sprite, Texture or AudioClip comes back as a blank placeholder named after the path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))
                && TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
                return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            string name = Path.GetFileName(path);
            Object placeholder;
            if (systemTypeInstance == typeof(GameObject))
                return EngineHost.CreatePrefab(name);
            if (systemTypeInstance == typeof(Sprite))
                placeholder = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && systemTypeInstance != typeof(Object))
                placeholder = new Texture2D(2, 2);
            else if (systemTypeInstance == typeof(AudioClip))
                placeholder = AudioClip.Create(name, 0, 1, 44100, false);
            else
                return null;
            placeholder.name = name;
            return placeholder;
        }

        /// <summary>The file at this path under the Resources folder; a path without extension matches any file of that base name.</summary>
        private static string FindFile(string path)
        {
            string full = Path.Combine(EngineHost.ResourcesFolder, path.Replace('\\', '/'));
            if (File.Exists(full))
                return full;
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
                return null;
            string baseName = Path.GetFileName(full);
            return Directory.GetFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f) == baseName).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }
    }
}
