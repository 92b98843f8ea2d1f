// Stand-in for the Unity engine's Resources, reading files under Resources.Root (json, txt, bytes, png).
using System;
using System.IO;
using Newtonsoft.Json;
using StbImageSharp;

namespace UnityEngine
{
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var basePath = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            Object result = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && File.Exists(basePath + ".png"))
            {
                result = LoadTexture(basePath + ".png");
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (var extension in new[] { ".json", ".txt", ".bytes" })
                {
                    if (File.Exists(basePath + extension))
                    {
                        result = new TextAsset(File.ReadAllBytes(basePath + extension));
                        break;
                    }
                }
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract && File.Exists(basePath + ".json"))
            {
                var asset = ScriptableObject.CreateInstance(systemTypeInstance);
                JsonConvert.PopulateObject(File.ReadAllText(basePath + ".json"), asset, JsonUtility.AssetSettings);
                result = asset;
            }
            if (result is not null)
            {
                result.name = Path.GetFileName(path);
            }
            return result;
        }

        private static Texture2D LoadTexture(string file)
        {
            var image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height);
            var pixels = new Color32[image.Width * image.Height];
            for (var row = 0; row < image.Height; row++)
            {
                var source = (image.Height - 1 - row) * image.Width * 4;
                for (var col = 0; col < image.Width; col++)
                {
                    var i = source + col * 4;
                    pixels[row * image.Width + col] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            }
            texture.SetPixels32(pixels);
            return texture;
        }

        /// <summary>
        /// Empty body: the asset stays in memory and is not freed, unlike Unity, which unloads it
        /// so that a later access reloads it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// Empty body and no return value, unlike Unity, which frees assets that nothing references
        /// and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }
}
