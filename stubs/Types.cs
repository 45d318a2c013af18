// Stand-in for the Unity engine: the values, assets and services that the scripts in src/ call.
// Not the engine; only what the scripts call, written from their use.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color blue => new Color(0f, 0f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);

        public bool Equals(Color other) => r == other.r && g == other.g && b == other.b && a == other.a;
    }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureWrapMode { Repeat, Clamp }

    /// <summary>Real pixels, kept as RGBA32, Unity's default format for a new texture.</summary>
    public class Texture2D : Object
    {
        readonly byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public int width { get; }
        public int height { get; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }

        /// <summary>
        /// Coordinates are not clamped or repeated by wrapMode as Unity does: one outside the
        /// texture reads another row's pixel or throws, and SetPixel does the same.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            int i = (y * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            int i = (y * width + x) * 4;
            pixels[i] = ToByte(color.r);
            pixels[i + 1] = ToByte(color.g);
            pixels[i + 2] = ToByte(color.b);
            pixels[i + 3] = ToByte(color.a);
        }

        /// <summary>Uploads to the GPU in Unity; there is none here.</summary>
        public void Apply() { }

        static byte ToByte(float value) => (byte)MathF.Round(Math.Clamp(value, 0f, 1f) * 255f);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored here; Unity keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Material : Object
    {
        public Texture2D mainTexture { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Seeds System.Random, so a seed gives other numbers than it would in Unity, though the
        /// same ones from run to run here.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>Never returns maxExclusive.</summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>A writable folder of the user's; a test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "card-baseball");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        /// <summary>Asks the host to end the program after this frame.</summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class GUI
    {
        /// <summary>Kept in Host.Labels for the host to show.</summary>
        public static void Label(Rect position, string text) => Host.Labels.Add(text);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Serializes public fields and public properties, with no regard for SerializeField, where
        /// Unity's JsonUtility writes public fields and SerializeField private fields but no
        /// properties.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Material material { get; set; } = new Material();
    }

    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class LayoutElement : Component
    {
        public float preferredWidth { get; set; }
        public float preferredHeight { get; set; }
        public float flexibleWidth { get; set; }
        public float flexibleHeight { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
    }
}
