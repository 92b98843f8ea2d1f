// Stand-in for the Unity engine's GL and Graphics (records draw calls and blits textures nearest-neighbour into the active RenderTexture).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GL
    {
        private static readonly Stack<(Matrix4x4 modelview, PixelProjection projection)> Stack = new Stack<(Matrix4x4, PixelProjection)>();
        internal static PixelProjection Projection;

        public static Matrix4x4 modelview { get; set; } = Matrix4x4.identity;

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            var rt = RenderTexture.active;
            if (rt is null)
            {
                return;
            }
            if (clearColor)
            {
                rt.Fill(backgroundColor);
            }
            rt.Draws.Clear();
        }

        public static void PushMatrix()
        {
            Stack.Push((modelview, Projection));
        }

        public static void PopMatrix()
        {
            if (Stack.Count > 0)
            {
                (modelview, Projection) = Stack.Pop();
            }
        }

        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
            modelview = Matrix4x4.identity;
            Projection = new PixelProjection(left, right, bottom, top, true);
        }

        internal static void Reset()
        {
            Stack.Clear();
            modelview = Matrix4x4.identity;
            Projection = default;
        }
    }

    internal readonly record struct PixelProjection(float Left, float Right, float Bottom, float Top, bool IsSet);

    public static class Graphics
    {
        public static readonly List<DrawCall> ScreenDraws = new List<DrawCall>();

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            DrawTexture(screenRect, texture, null);
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            var rt = RenderTexture.active;
            var call = new DrawCall(screenRect, texture, mat, GL.modelview);
            if (rt is null)
            {
                ScreenDraws.Add(call);
                return;
            }
            rt.Draws.Add(call);
            if (texture is not null)
            {
                Blit(rt, screenRect, texture);
            }
        }

        private static void Blit(RenderTexture rt, Rect rect, Texture texture)
        {
            var p = GL.Projection.IsSet ? GL.Projection : new PixelProjection(0, rt.width, rt.height, 0, true);
            var a = GL.modelview.MultiplyPoint3x4(new Vector3(rect.x, rect.y, 0f));
            var b = GL.modelview.MultiplyPoint3x4(new Vector3(rect.x + rect.width, rect.y + rect.height, 0f));
            float ax = (a.x - p.Left) / (p.Right - p.Left) * rt.width, bx = (b.x - p.Left) / (p.Right - p.Left) * rt.width;
            float ay = (a.y - p.Bottom) / (p.Top - p.Bottom) * rt.height, by = (b.y - p.Bottom) / (p.Top - p.Bottom) * rt.height;
            float x0 = Math.Min(ax, bx), x1 = Math.Max(ax, bx), y0 = Math.Min(ay, by), y1 = Math.Max(ay, by);
            if (x1 - x0 <= 0f || y1 - y0 <= 0f || texture.width <= 0 || texture.height <= 0)
            {
                return;
            }
            var source = texture._pixels;
            for (var y = Math.Max(0, (int)Math.Ceiling(y0 - 0.5f)); y < Math.Min(rt.height, (int)Math.Ceiling(y1 - 0.5f)); y++)
            {
                var sy = Math.Min(texture.height - 1, (int)((y + 0.5f - y0) / (y1 - y0) * texture.height));
                for (var x = Math.Max(0, (int)Math.Ceiling(x0 - 0.5f)); x < Math.Min(rt.width, (int)Math.Ceiling(x1 - 0.5f)); x++)
                {
                    var sx = Math.Min(texture.width - 1, (int)((x + 0.5f - x0) / (x1 - x0) * texture.width));
                    var i = y * rt.width + x;
                    rt._pixels[i] = Over(source[sy * texture.width + sx], rt._pixels[i]);
                }
            }
        }

        private static Color32 Over(Color32 src, Color32 dst)
        {
            if (src.a == 255 || dst.a == 0)
            {
                return src;
            }
            if (src.a == 0)
            {
                return dst;
            }
            float sa = src.a / 255f, da = dst.a / 255f * (1f - sa), outA = sa + da;
            byte Mix(byte s, byte d) => (byte)Math.Round((s * sa + d * da) / outA);
            return new Color32(Mix(src.r, dst.r), Mix(src.g, dst.g), Mix(src.b, dst.b), (byte)Math.Round(outA * 255f));
        }
    }
}
