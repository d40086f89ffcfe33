// Stand-in for Unity's assets: Resources reads the game's Resources folder beside the program; a text
// file loads as a TextAsset, an image as a Texture2D, any other type as an object named after the file.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The file Resources/path.* beside the program, or null when there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }

            var type = systemTypeInstance ?? (Path.GetExtension(file) == ".png" ? typeof(Texture2D) : typeof(TextAsset));
            Object asset;
            if (type == typeof(TextAsset))
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                asset = new GameObject(string.Empty, false).AddComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type);
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Texture2D : Object
    {
    }

    public class Font : Object
    {
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

    /// <summary>A blank clip: the host names it after the sound it stands for.</summary>
    public class AudioClip : Object
    {
    }
}
