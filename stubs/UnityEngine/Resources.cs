// Stand-in for the Unity engine (UnityEngine): Resources (assets read from the Resources folder) and TextAsset; no renderer.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();

        internal TextAsset(byte[] data) { bytes = data; }
    }

    public static class Resources
    {
        // Unity hands out the same asset for the same path and type.
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, null);

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            if (!cache.TryGetValue(key, out Object asset) && (asset = Find(path, systemTypeInstance)) != null)
                cache[key] = asset;
            return asset;
        }

        /// <summary>
        /// Returns null, where Unity returns an AsyncOperation; nothing is freed and the cache
        /// keeps every asset.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => null;

        // A text or image file decides for itself; any other asset type is a blank placeholder named after the path.
        static Object Find(string path, Type type)
        {
            string name = Path.GetFileName(path), file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string text = Existing(file, ".txt", ".bytes"), image = Existing(file, ".png", ".jpg", ".jpeg");
            if (text != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
                return new TextAsset(File.ReadAllBytes(text)) { name = name };
            if (image != null && (type == null || type.IsAssignableFrom(typeof(Texture2D))))
            {
                var tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(image));
                return tex;
            }
            if (type == null || type.IsAssignableFrom(typeof(TextAsset)) || type.IsAssignableFrom(typeof(Texture2D)))
                return null;
            // Unity returns null when no asset lies at the path; here a new object of the asked
            // type comes back instead.
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                EngineHost.MarkAsPrefab(go);
                return go.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            if (asset is Material m) m.mainTexture = new Texture2D(2, 2) { name = name };
            return asset;
        }

        static string Existing(string file, params string[] extensions)
        {
            foreach (string ext in extensions)
                if (File.Exists(file + ext)) return file + ext;
            return null;
        }
    }
}
