// Stand-in for the Unity engine's Texture, Texture2D and RenderTexture (plain Color32 pixel buffers, bottom row first).
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        internal Color32[] _pixels;
        private readonly int _width;
        private readonly int _height;

        protected Texture(int width, int height)
        {
            _width = width;
            _height = height;
            _pixels = new Color32[Math.Max(0, width) * Math.Max(0, height)];
        }

        internal override Object ShallowCopy()
        {
            var copy = (Texture)base.ShallowCopy();
            copy._pixels = (Color32[])_pixels.Clone();
            return copy;
        }

        public virtual int width => _width;

        public virtual int height => _height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false)
        {
        }

        /// <summary>
        /// The mipChain argument is ignored and no mip levels exist, unlike Unity, which builds
        /// them when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
        }

        public TextureFormat format { get; }

        public Color32[] GetPixels32()
        {
            return (Color32[])_pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != _pixels.Length)
            {
                throw new ArgumentException($"SetPixels32 called with {colors.Length} pixels, the texture has {_pixels.Length}");
            }
            Array.Copy(colors, _pixels, colors.Length);
        }

        /// <summary>
        /// Empty body: Unity uploads the pixels to the GPU here, but in this stub every read uses
        /// the pixel buffer, which is already current.
        /// </summary>
        public void Apply()
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            // With no active RenderTexture nothing is copied, unlike Unity, which then reads from
            // the screen.
            if (rt is null)
            {
                return;
            }
            int sx0 = (int)source.x, sy0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (var dy = 0; dy < h; dy++)
            {
                for (var dx = 0; dx < w; dx++)
                {
                    int sx = sx0 + dx, sy = sy0 + dy, tx = destX + dx, ty = destY + dy;
                    if (sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height && tx >= 0 && ty >= 0 && tx < width && ty < height)
                    {
                        _pixels[ty * width + tx] = rt._pixels[sy * rt.width + sx];
                    }
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (var row = 0; row < height; row++)
            {
                var target = (height - 1 - row) * width * 4;
                for (var col = 0; col < width; col++)
                {
                    var p = _pixels[row * width + col];
                    var i = target + col * 4;
                    data[i] = p.r;
                    data[i + 1] = p.g;
                    data[i + 2] = p.b;
                    data[i + 3] = p.a;
                }
            }
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public record DrawCall(Rect rect, Texture texture, Material material, Matrix4x4 modelview);

    public class RenderTexture : Texture
    {
        public readonly List<DrawCall> Draws = new List<DrawCall>();

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }

        public static RenderTexture active { get; set; }

        public bool Create()
        {
            return true;
        }

        internal void Fill(Color32 color)
        {
            Array.Fill(_pixels, color);
        }
    }
}
