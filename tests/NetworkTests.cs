/*
 * Checks face sharing over the stub network. A face kept before a join goes onto the local
 * player's model, and a face received from another member replaces the previous one on that
 * member's model. Faces that are no small PNG, or that come from no joined member, are refused,
 * and death hides a face until revival.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using SkiaSharp;
using Xunit;

namespace ContentWarningCustomFaces.Tests;

public class NetworkTests
{
    [Fact]
    public void JoinSharesTheKeptFaceOntoTheLocalModel()
    {
        var clock = Stopwatch.StartNew();
        var output = Host.Run("click CustomFacesButtonOpenMenu", "click SelectImageButton", Host.Picture(800, 400), "join Alice", "look");

        // The stub runs coroutines by sleeping through each WaitForSeconds, so a wait on the join
        // path shows up as run time.
        Assert.True(clock.Elapsed >= TimeSpan.FromSeconds(2));
        // Alice joins first and so is the local user; her face goes on layer 8, LocalDontSee in
        // the stub's layer table, and the FACE beside it is hidden.
        Assert.Contains("Alice\n  Head\n    FACE (inactive)\n    CustomFace sprite 200x100 layer 8 at (-0.11, -0.05, 0.29)\n", Host.Looks(output)[0]);
    }

    [Fact]
    public void JoinWithNoFaceKeptOnlyLogs()
    {
        var output = Host.Run("join Alice", "look");

        Assert.Contains("No customFace Stored", output);
        Assert.EndsWith("Alice\n  Head\n    FACE\n", Host.Looks(output)[0]);
    }

    [Fact]
    public void ReceivedFaceIsShownOnTheSendersModelAndReplacedByTheNext()
    {
        var output = Host.Run("join Alice", "join Bob", "send Bob " + Host.Picture(100, 100), "look", "send Bob " + Host.Picture(50, 80), "look");
        var looks = Host.Looks(output);

        // Bob, the second member, is not local, so his face stays on layer 0; 100 wide gives x
        // -0.05, where 200 wide gave -0.11.
        Assert.Contains("Bob\n  Head\n    FACE (inactive)\n    CustomFace sprite 100x100 layer 0 at (-0.05, -0.05, 0.29)\n", looks[0]);
        Assert.EndsWith("Bob\n  Head\n    FACE (inactive)\n    CustomFace sprite 50x80 layer 0 at (-0.05, -0.05, 0.29)\n", looks[1]);
    }

    [Fact]
    public void FacesThatAreNoSmallPngOrFromNoPlayerAreRefused()
    {
        var png = File.ReadAllBytes(Host.Picture(100, 100));
        var zeroWidth = (byte[])png.Clone();
        // Bytes 16 to 19 of a PNG hold the IHDR width, so this makes the width zero; png[..23]
        // cuts off the last byte of the height.
        zeroWidth[16] = zeroWidth[17] = zeroWidth[18] = zeroWidth[19] = 0;
        var notHeader = (byte[])png.Clone();
        notHeader[12] = (byte)'X';
        var output = Host.Run("join Alice", "send Alice " + Host.Picture(300, 300), "send Alice " + Host.Picture(100, 100, SKEncodedImageFormat.Jpeg),
            "send Alice " + Write(png[..23]), "send Alice " + Write(zeroWidth), "send Alice " + Write(notHeader),
            "send Carol " + Host.Picture(100, 100), "look");

        // The 300x300 PNG, the JPEG, the cut file, the zero width and the broken chunk type give
        // five refusals; Carol never joined, so hers finds no player.
        Assert.Equal(5, Regex.Matches(output, "Received face is not a PNG within 200x200").Count);
        Assert.Contains("Player not found", output);
        Assert.EndsWith("Alice\n  Head\n    FACE\n", Host.Looks(output)[0]);
    }

    [Fact]
    public void DeathHidesTheFaceAndRevivalShowsIt()
    {
        var output = Host.Run("join Alice", "die Alice", "revive Alice", "send Alice " + Host.Picture(100, 100), "die Alice", "look", "revive Alice", "look");
        var looks = Host.Looks(output);

        Assert.DoesNotContain("[Error", output);
        Assert.Contains("CustomFace (inactive) sprite 100x100", looks[0]);
        Assert.Contains("    CustomFace sprite 100x100", looks[1]);
    }

    private static string Write(byte[] data)
    {
        var path = Path.GetTempFileName();
        File.WriteAllBytes(path, data);
        return path;
    }
}
