// Stand-in for the Unity engine (UnityEngine): Resources (files under the output's Resources/), asset bundles (zip
// files), text, audio (state only), textures with real pixels, sprites, WWW (a real GET), JsonUtility (on
// Newtonsoft.Json), PlayerPrefs (a file under persistentDataPath) and scene loading (scenes are not written: a load
// loads nothing and is done on the next frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                : null;
            Object asset = file == null ? null : Asset(name, Path.GetExtension(file), File.ReadAllBytes(file), type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // An asset by its file's extension; prefabs, clips and images are blank placeholders. An image asked for as a
        // sprite gives the sprite that it holds, as one imported as a sprite does.
        internal static Object Asset(string name, string extension, byte[] bytes, Type type)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".txt": case ".json": case ".xml": case ".bytes": return new TextAsset(bytes) { name = name };
                case ".prefab": return new GameObject(name, false);
                case ".wav": case ".ogg": case ".mp3": return new AudioClip { name = name };
                case ".png": case ".jpg":
                    Texture2D texture = new Texture2D(2, 2) { name = name };
                    return type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f)) : texture;
                default: return null;
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        // The wait before a delayed play, in seconds.
        internal float delay;

        public void Play() => (isPlaying, delay) = (true, 0f);
        public void PlayDelayed(float delay) => (isPlaying, this.delay) = (true, delay);
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Row 0 is the bottom row, as in Unity.
        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
        }

        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            // Unity's GetPixels reads the texture itself, while here pixels only come from
            // SetPixels or SetPixels32, so a texture loaded from a .png or .jpg reads back as all
            // zero.
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        /// <summary>
        /// Unity's Apply uploads the pixels to the graphics card; here there is none, and GetPixels
        /// already sees what SetPixels wrote, so this does nothing.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored, while Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    /// <summary>A bundle is a zip archive; its entries are read as Resources.Load reads files.</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, ZipArchiveEntry> entries = new Dictionary<string, ZipArchiveEntry>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundle bundle = null;
            if (File.Exists(path))
            {
                bundle = new AssetBundle { name = Path.GetFileName(path) };
                foreach (ZipArchiveEntry entry in ZipFile.OpenRead(path).Entries)
                    bundle.entries[Path.GetFileNameWithoutExtension(entry.Name)] = entry;
            }
            // isDone is already true on return, while Unity finishes the load over later frames. A
            // coroutine that yields this request resumes on the next frame.
            return new AssetBundleCreateRequest { assetBundle = bundle, isDone = true };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!entries.TryGetValue(name, out ZipArchiveEntry entry)) return null;
            using MemoryStream bytes = new MemoryStream();
            using (Stream stream = entry.Open()) stream.CopyTo(bytes);
            return Resources.Asset(name, Path.GetExtension(entry.Name), bytes.ToArray(), typeof(T)) as T;
        }
    }

    /// <summary>A GET of an http or file URL, done in the background.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[] bytes, string error)> task;

        public WWW(string url)
        {
            task = Task.Run(() => Fetch(url));
        }

        static async Task<(byte[], string)> Fetch(string url)
        {
            try
            {
                if (url.StartsWith("file://")) return (File.ReadAllBytes(new Uri(url).LocalPath), null);
                using HttpResponseMessage response = await client.GetAsync(url);
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (null, e.Message);
            }
        }

        public bool isDone => task.IsCompleted;
        public byte[] bytes => task.Result.bytes;
        public string text => bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
        public string error => task.Result.error;
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft.Json also writes and reads public properties and dictionaries, while Unity's
        /// JsonUtility handles only serializable fields, so the results can differ for such types.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type);
    }

    /// <summary>Keys kept in a file under persistentDataPath, so they last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        static string File_Path => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Read() => File.Exists(File_Path)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(File_Path))
            : new Dictionary<string, string>();

        static void Write(Dictionary<string, string> prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(File_Path, JsonConvert.SerializeObject(prefs));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static string GetString(string key) => Read().TryGetValue(key, out string value) ? value : string.Empty;

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteKey(string key)
        {
            Dictionary<string, string> prefs = Read();
            if (prefs.Remove(key)) Write(prefs);
        }

        /// <summary>
        /// Every SetString and DeleteKey above writes the file at once, so there is nothing left to
        /// save. Unity writes its prefs on Save or on quitting.
        /// </summary>
        public static void Save() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Debug.Log("[Scene] load " + sceneName);
            // Nothing is loaded, and the operation is done on return, while Unity's load runs over
            // later frames. A coroutine that yields it resumes on the next frame.
            return new AsyncOperation { isDone = true };
        }
    }
}
