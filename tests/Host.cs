using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SkiaSharp;

namespace ContentWarningCustomFaces.Tests;

// Runs the host program as a user does: commands typed on standard input, its output read back
public static class Host
{
    private static readonly string program = AppContext.BaseDirectory.Replace("/tests/bin/", "/example/bin/") + "Host.dll";

    public static string Run(params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", [program]) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var host = Process.Start(start)!;
        host.StandardInput.Write(string.Join("\n", lines) + "\n");
        host.StandardInput.Close();
        var output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    // What each `look` printed, in order
    public static string[] Looks(string output) => output.Split("BepInEx_Manager\n").Skip(1).ToArray();

    // A picture of that size in a new file
    public static string Picture(int width, int height, SKEncodedImageFormat format = SKEncodedImageFormat.Png)
    {
        using var bitmap = new SKBitmap(width, height);
        bitmap.Erase(SKColors.Coral);
        var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "face." + format.ToString().ToLower());
        File.WriteAllBytes(path, bitmap.Encode(format, 90).ToArray());
        return path;
    }
}
