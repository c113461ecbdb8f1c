// Stand-in for Unity's web requests for textures: reads a local file or file:// URI and decodes it.
using System;
using System.IO;

namespace UnityEngine.Networking;

public class UnityWebRequest : IDisposable
{
    internal string uri;
    internal Texture2D texture;

    public string error { get; private set; }
    public bool isNetworkError => error != null;
    public bool isHttpError => false;

    /// <summary>
    /// Unlike Unity, which sends asynchronously, this stub reads and decodes the file before
    /// returning.
    /// </summary>
    public AsyncOperation SendWebRequest()
    {
        try
        {
            var path = uri.StartsWith("file://") ? new Uri(uri).LocalPath : uri;
            texture = new Texture2D(1, 1);
            if (!texture.LoadImage(File.ReadAllBytes(path))) error = "Not an image: " + uri;
        }
        catch (Exception e)
        {
            error = e.Message;
        }
        return new AsyncOperation();
    }

    public void Dispose() { }
}

public static class UnityWebRequestTexture
{
    public static UnityWebRequest GetTexture(string uri) => new() { uri = uri };
}

public static class DownloadHandlerTexture
{
    public static Texture2D GetContent(UnityWebRequest www) => www.texture;
}
