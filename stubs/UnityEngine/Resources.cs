// Stand-in for Unity's Resources and asset types, written for this project so the game's scripts
// run without the engine. It is not Unity's code. Only text data exists on disk (as
// <Root>/<path>.json); every other asset is a blank placeholder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static string root;
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // The folder holding the data files.
        public static string Root
        {
            get { return root ?? Path.Combine(System.AppContext.BaseDirectory, "Resources"); }
            set { root = value; }
        }

        public static Object Load(string path)
        {
            return Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string lastPart = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(Root, path + ".json");
                if (!File.Exists(file))
                {
                    return null;
                }
                TextAsset text = new TextAsset(File.ReadAllText(file));
                text.name = lastPart;
                return (T)(Object)text;
            }
            string key = typeof(T).FullName + "|" + path;
            if (cache.TryGetValue(key, out Object cached) && cached != null)
            {
                return (T)cached;
            }
            Object asset;
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
            {
                // A prefab placeholder: an asset, outside the scene.
                asset = new GameObject(lastPart, true);
            }
            else
            {
                asset = (Object)System.Activator.CreateInstance(typeof(T), true);
                asset.name = lastPart;
            }
            cache[key] = asset;
            return (T)asset;
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }
}
