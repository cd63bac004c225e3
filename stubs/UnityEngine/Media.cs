// Stand-in for Unity's pictures and sound: Sprite and AudioClip are blank placeholders with a name;
// SpriteRenderer holds a sprite and colour; Texture2D keeps real pixels, reads the blank screen (there
// is no renderer) and hands PNG work on to StbImageWriteSharp and StbImageSharp; AudioSource prints
// what it plays.
using System;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name ?? "sprite", texture = texture, rect = rect };
    }

    public class Font : Object { }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        byte[] rgba;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            rgba = new byte[width * height * 4];
        }
        /// <summary>Copies the screen's pixels; with no renderer the screen is blank black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && y + destY < height; y++)
                for (int x = 0; x < (int)source.width && x + destX < width; x++)
                    SetPixel(x + destX, y + destY, Color.black);
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Color32 c32 = c;
            int i = ((height - 1 - y) * width + x) * 4;
            rgba[i] = c32.r; rgba[i + 1] = c32.g; rgba[i + 2] = c32.b; rgba[i + 3] = c32.a;
        }
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public bool LoadImage(byte[] data)
        {
            var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width; height = image.Height; rgba = image.Data;
            return true;
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(transform.lossyScale, new Vector3(1, 1, 0)));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Set by the host: where the sounds are told.</summary>
        public static Action<string> Output = Console.WriteLine;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Output("[bgm] play " + clip?.name); }
        public void Stop() { isPlaying = false; Output("[bgm] stop " + clip?.name); }
        public void PlayOneShot(AudioClip shot) => Output("[se] " + shot?.name);
    }
}
