/*
 * Checks three things: the plugin logs its load before anything else; its Harmony postfixes log a
 * joined and a dead player; and the main menu gains a Custom Faces button that opens a hidden
 * settings page, which Back closes again.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ContentWarningCustomFaces.Tests;

public class MenuTests
{
    [Fact]
    public void LoadLogsPatchesAndLoadsTheSettingsPrefab()
    {
        var output = Host.Run("join Alice", "die Alice", "look");

        Assert.StartsWith("[Info   : ContentWarningCustomFaces] Loaded ContentWarningCustomFaces\n", output);
        // The Harmony postfixes run after the game's methods
        Assert.Contains("Player added: Alice", output);
        Assert.Contains("Player died: Alice", output);
        // The settings page sits at the scene root, hidden until opened, with an empty preview
        // since no face is kept.
        Assert.Contains("  CustomFacesSettings (inactive)\n    PreviewImage image none\n    SelectImageButton\n    ClearImageButton\n    BackButton\n",
            Host.Looks(output)[0]);
    }

    [Fact]
    public void CustomFacesButtonOpensTheSettingsMenuAndBackClosesIt()
    {
        var looks = Host.Looks(Host.Run("click CustomFacesButtonOpenMenu", "look", "click BackButton", "scene SurfaceScene", "look"));

        Assert.Contains("  MainPage (inactive)\n", looks[0]);
        Assert.Contains("    CustomFacesMenu\n      CustomFacesButtonOpenMenu\n        Icon\n        Text \"Custom Faces\"\n", looks[0]);
        Assert.Contains("  CustomFacesSettings\n    PreviewImage", looks[0]);
        Assert.Contains("  MainPage\n    Buttons\n      Play\n", looks[1]);
        // looks[0] runs up to the second look, so it holds the log of loading SurfaceScene; the
        // stub keeps one root list across scenes, so the NewMainMenu page is still listed below.
        Assert.Contains("ContentWarning scene loaded", looks[0]);
        // Other scenes add no menu
        Assert.Single(Regex.Matches(looks[1], "CustomFacesSettings"));
    }
}
