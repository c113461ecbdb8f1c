// Stand-in for Unity's textures and sprites; SkiaSharp decodes, encodes and scales the pixels.
using SkiaSharp;

namespace UnityEngine;

public enum TextureFormat { RGBA32 }

public enum FilterMode { Bilinear }

public class Texture2D(int width, int height) : Object
{
    internal SKBitmap bitmap = new(width, height);

    public int width => bitmap.Width;
    public int height => bitmap.Height;
    public TextureFormat format => TextureFormat.RGBA32;
    public FilterMode filterMode { get; set; }

    // Decodes PNG or JPG; false when the data is no image
    public bool LoadImage(byte[] data)
    {
        using var codec = SKCodec.Create(new SKMemoryStream(data));
        if (codec == null) return false;
        bitmap = SKBitmap.Decode(codec);
        return true;
    }

    public byte[] EncodeToPNG() => bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();

    // Reallocates the pixels at the new size
    public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
    {
        bitmap = new SKBitmap(width, height);
        return true;
    }

    // Copies the rect of RenderTexture.active to (destX, destY)
    public void ReadPixels(Rect source, int destX, int destY)
    {
        using var canvas = new SKCanvas(bitmap);
        canvas.DrawBitmap(RenderTexture.active.bitmap, SKRect.Create(source.x, source.y, source.width, source.height),
            SKRect.Create(destX, destY, source.width, source.height), new SKPaint { BlendMode = SKBlendMode.Src });
    }

    public void Apply() { }
}

public class RenderTexture : Object
{
    public static RenderTexture active;
    internal SKBitmap bitmap;

    public static RenderTexture GetTemporary(int width, int height) => new() { bitmap = new SKBitmap(width, height) };

    public static void ReleaseTemporary(RenderTexture temp) => temp.bitmap.Dispose();
}

public static class Graphics
{
    // Scales the texture into the render texture with bilinear filtering
    public static void Blit(Texture2D source, RenderTexture dest) =>
        source.bitmap.ScalePixels(dest.bitmap, new SKSamplingOptions(SKFilterMode.Linear));
}

public class Sprite : Object
{
    public Rect rect { get; private set; }
    public Texture2D texture { get; private set; }

    // Unity's 100 pixels per unit
    public Bounds bounds => new() { size = new Vector3(rect.width / 100, rect.height / 100, 0) };

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { rect = rect, texture = texture };
}

public class SpriteRenderer : Component
{
    public Sprite sprite { get; set; }
}
