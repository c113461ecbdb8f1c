/*
 * Runs the host through the custom-face settings menu and checks its log and look dumps: a picked
 * picture is shrunk, previewed and kept across reopening; a cancel or a file that is no image
 * keeps nothing; Clear deletes the kept face; LoadPNG is called directly. After each select click,
 * the next input line is the path the file dialog reads, and an empty line stands for a cancel.
 */
using System.IO;
using System.Text.RegularExpressions;
using SkiaSharp;
using Xunit;

namespace ContentWarningCustomFaces.Tests;

public class FaceTests
{
    private const string open = "click CustomFacesButtonOpenMenu", back = "click BackButton", select = "click SelectImageButton";

    [Fact]
    public void PickedFaceIsShrunkPreviewedAndKept()
    {
        var jpg = Host.Picture(150, 90, SKEncodedImageFormat.Jpeg);
        // Looks come out in order, so looks[0] follows the first pick, looks[1] the reopening and
        // looks[2] the JPEG pick.
        var output = Host.Run(open, select, Host.Picture(800, 400), "look", back, open, "look", select, jpg, back, open, "look");
        var looks = Host.Looks(output);

        Assert.Contains("Texture loaded: 100 : 200", output);
        // The 800x400 pick previews as 200x100 and keeps its 2:1 shape, while the 150x90 JPEG
        // below stays at its own size.
        Assert.Contains("PreviewImage image 200x100\n", looks[0]);
        // Reopened, the kept face decodes and Clear is shown
        Assert.Contains("PreviewImage image 200x100\n    SelectImageButton\n    ClearImageButton\n", looks[1]);
        Assert.Contains("PreviewImage image 150x90\n", looks[2]);
    }

    [Fact]
    public void CancelOrAFileThatIsNoImageKeepsNothing()
    {
        var notImage = Path.Combine(Directory.CreateTempSubdirectory().FullName, "face.png");
        File.WriteAllText(notImage, "no picture");
        // The empty line after the first select is the cancelled dialog; the second select gets a
        // text file named like a PNG.
        var output = Host.Run(open, select, "", select, notImage, back, open, "look");

        Assert.Contains("Selected file with full path: \n", output);
        Assert.Contains("Not an image: " + notImage, output);
        Assert.Equal(2, Regex.Matches(output, "No file path stored").Count);
        Assert.Contains("PreviewImage image none\n", Host.Looks(output)[0]);
    }

    [Fact]
    public void ClearDeletesTheKeptFace()
    {
        var output = Host.Run(open, select, Host.Picture(120, 120), back, open, "click ClearImageButton", "look", back, open, "look");
        var looks = Host.Looks(output);

        Assert.Contains("PreviewImage image none\n", looks[0]);
        Assert.Equal(2, Regex.Matches(output, "No file path stored").Count);
        // After Clear and a reopen nothing is kept, so the Clear button is listed hidden.
        Assert.Contains("ClearImageButton (inactive)\n", looks[1]);
    }

    [Fact]
    public void ReopeningWithNoFaceFindsTheHiddenClearButton()
    {
        var output = Host.Run(open, back, open, "look");

        Assert.DoesNotContain("[Error", output);
        Assert.Contains("ClearImageButton (inactive)\n", Host.Looks(output)[0]);
    }

    [Fact]
    public void LoadPngGivesTheGameTextureOnlyForAnExistingFile()
    {
        Assert.NotNull(ContentWarningCustomFacesMod.LoadPNG(Host.Picture(1, 1)));
        Assert.Null(ContentWarningCustomFacesMod.LoadPNG(Path.Combine(Path.GetTempPath(), "no-such-face.png")));
    }
}
