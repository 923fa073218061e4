/*
 * Plays the MainMenu scene with host commands and checks the menu buttons, the dropdown sample's
 * text and the sub-mesh font swap. Each test starts the scene with Start, which also sets the time
 * scale to 1. It then sends "call", "set" and "wait" commands through Play and reads results from
 * the shown list, scene objects or the console.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void MainMenuOpensSettingsStartsTheGameAndQuits()
    {
        Start("MainMenu");
        Play("call MainMenu.OpenSettings");
        Assert.Contains("Settings", Shown());
        Play("call MainMenu.ExitSettings");
        Assert.DoesNotContain("Settings", Shown());
        // Console output is captured only around the exit call, and restored in finally so a
        // failing call cannot leave later tests writing into this buffer.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Play("call MainMenu.ExitGame"); }
        finally { Console.SetOut(console); }
        Assert.Contains("Game Closed", output.ToString());
        Assert.True(Engine.Quitting);
        // A call made after ExitGame is still expected to load MainScene and lock the cursor.
        Play("call MainMenu.StartGame");
        Assert.Equal("MainScene", Scenes.Current);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void DropdownSampleWritesTheValuesOrTheErrorText()
    {
        Start("MainMenu");
        var text = Find("DropdownText").GetComponent<TextMeshProUGUI>();
        Play("call DropdownSample.OnButtonClick");
        Assert.Equal("Error: Please make a selection", text.text);
        Play("set DropdownWithoutPlaceholder 1", "set DropdownWithPlaceholder 2", "call DropdownSample.OnButtonClick");
        Assert.Equal("Selected values:\n1 - 2", text.text);
    }

    [Fact]
    public void SubMeshesTakeTheNewFontUnlessNoneIsAssigned()
    {
        Start("MainMenu");
        Play("wait 1");
        Assert.All(Find("Title").GetComponent<Component>().GetComponentsInChildren<TMP_SubMeshUI>(),
            s => Assert.Equal("TitleFont", s.fontAsset.name));
        // The scene is started again and the font is cleared before any wait, so the sub-meshes
        // are then expected to keep DefaultFont.
        Start("MainMenu");
        Get<UpdateSubMeshFont>().newFontAsset = null;
        Play("wait 1");
        Assert.All(Find("Title").GetComponent<Component>().GetComponentsInChildren<TMP_SubMeshUI>(),
            s => Assert.Equal("DefaultFont", s.fontAsset.name));
    }
}
