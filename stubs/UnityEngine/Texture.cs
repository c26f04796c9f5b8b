// Stand-in for Unity's textures, sprites, Resources and the camera. Pixels are kept as Unity keeps
// them (row 0 at the bottom); PNG and JPEG go through SkiaSharp. The camera is a device, so its
// frames are the image file that Engine.CameraImage names.
using System;
using System.IO;
using System.Linq;
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32, RGB24, ARGB32 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            // The format and mipChain arguments are ignored, so pixels are always four-byte
            // Color32 and an RGB24 texture keeps the alpha that Unity would drop.
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length) throw new UnityException("SetPixels32 called with invalid number of pixels in the array");
            Array.Copy(colors, pixels, colors.Length);
        }

        /// <summary>
        /// The body is empty because pixels are read straight from the array, whereas Unity's Apply
        /// uploads the changes to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG() { return Encode(SKEncodedImageFormat.Png, 100); }
        public byte[] EncodeToJPG(int quality = 75) { return Encode(SKEncodedImageFormat.Jpeg, quality); }

        byte[] Encode(SKEncodedImageFormat format, int quality)
        {
            using (SKBitmap bmp = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul)))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[(height - 1 - y) * width + x];
                        bmp.SetPixel(x, y, new SKColor(c.r, c.g, c.b, c.a));
                    }
                using (SKData data = bmp.Encode(format, quality)) return data.ToArray();
            }
        }

        /// <summary>Replaces size and pixels with a PNG or JPEG image.</summary>
        public bool LoadImage(byte[] data)
        {
            using (SKBitmap bmp = SKBitmap.Decode(data))
            {
                if (bmp == null) return false;
                width = bmp.Width;
                height = bmp.Height;
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        SKColor c = bmp.GetPixel(x, y);
                        pixels[(height - 1 - y) * width + x] = new Color32(c.Red, c.Green, c.Blue, c.Alpha);
                    }
                return true;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is dropped, unlike Unity's Sprite, which keeps it.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    /// <summary>Loads files under Assets/Resources (PNG for sprites and textures).</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(File.ReadAllBytes(file));
            tex.name = Path.GetFileName(path);
            // Only a PNG is tried, and any type other than Texture2D gets a Sprite, so asking for
            // an AudioClip gives null; Unity's Load finds assets of many types.
            if (typeof(T) == typeof(Texture2D)) return tex as T;
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) as T;
        }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>One back camera; each frame is the image file that Engine.CameraImage names
    /// (a blank white frame of the requested size while none is set).</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Camera", isFrontFacing = false } }; } }

        readonly int requestedWidth, requestedHeight;
        Texture2D frame;
        string framePath;
        bool playing;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
        }

        public float requestedFPS { get { return 30; } }
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }
        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// This is true on every frame while the camera is playing, whereas Unity's is true only on
        /// frames that bring a new camera image.
        /// </summary>
        public bool didUpdateThisFrame { get { return playing; } }
        public override int width { get { return Frame().width; } }
        public override int height { get { return Frame().height; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public Color32[] GetPixels32() { return Frame().GetPixels32(); }

        Texture2D Frame()
        {
            if (frame != null && framePath == Engine.CameraImage) return frame;
            framePath = Engine.CameraImage;
            frame = new Texture2D(requestedWidth, requestedHeight);
            if (framePath != null && File.Exists(framePath)) frame.LoadImage(File.ReadAllBytes(framePath));
            else frame.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), requestedWidth * requestedHeight).ToArray());
            return frame;
        }
    }
}
