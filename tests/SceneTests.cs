/*
 * Plays MainScene end to end with host commands (wait, hold, press, mouse, go, call, set). It
 * checks player and camera positions, quest text, conversation state, the mixer and what is on
 * show. The properties at the top look objects up by name through Find and Get each time they are
 * read, so they always give current state. Tests that need free movement begin with StartPlaying,
 * which gets through the opening talk. The others start the scene and wait themselves.
 */
using DialogueEditor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Game
{
    private static Vector3 PlayerAt => Find("Player").transform.position;
    private static Transform CameraTransform => Find("Main Camera").transform;
    private static bool Held => Get<PlayerManager>().isMovementBlocked;
    private static bool Talking => ConversationManager.Instance.IsConversationActive;
    private static string QuestText => Find("QuestText").GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void OpeningFadesTheBlackScreenAndHoldsThePlayerUntilItsTalkEnds()
    {
        Start("MainScene");
        Play("wait 1");
        var blackScreen = Find("BlackScreen").GetComponent<Image>();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(blackScreen.color.a > 0.99f && Talking && Held);
        // Holding W here is expected to leave the fade halfway and the player at the origin,
        // because the opening talk still holds movement.
        Play("hold W 124");
        Assert.Equal(0.5f, blackScreen.color.a, 2);
        Assert.Equal(Vector3.zero, PlayerAt);
        Play("press Return", "press Return");
        Assert.False(Talking || Held);
        Assert.DoesNotContain("BlackScreen", Shown());
        Play("go Haldrik");
        Assert.Null(Find("OpeningModel"));
        Assert.Equal("Кажется, Хальдрик хотел видеть тебя. Отправляйся к нему.", QuestText);
    }

    [Fact]
    public void PlayerWalksSprintsAndTurnsRelativeToTheCamera()
    {
        StartPlaying();
        // Shift with no move key is expected not to count as sprinting.
        Play("hold LeftShift 5");
        Assert.False(Get<PlayerLocoMotion>().isSprinting);
        Play("hold W 51");
        Assert.Equal(1.5f, PlayerAt.z, 1); // 50 fixed steps at walking speed
        Assert.Equal(1f, Get<Animator>().GetFloat(Animator.StringToHash("Vertical")), 2);
        Play("hold W LeftShift 50");
        Assert.InRange(PlayerAt.z, 8.3f, 8.5f); // 49 steps sprinting after one walking
        Assert.Equal(2f, Get<Animator>().GetFloat(Animator.StringToHash("Vertical")), 2);
        // Holding D is expected to turn the player to face +x and move it right of the origin.
        Play("hold D 50");
        Assert.Equal(1f, Find("Player").transform.forward.x, 2);
        Assert.True(PlayerAt.x > 1);
    }

    [Fact]
    public void CameraFollowsAndTurnsWithTheMouseUnlessLocked()
    {
        StartPlaying();
        // With no mouse input the camera sits 2 up and 4 behind the player at the origin.
        Assert.Equal(new Vector3(0, 2, -4), CameraTransform.position);
        // Worked numbers: with 35 degrees of pitch and 20 of yaw, forward is (sin 20 × cos 35,
        // -sin 35, cos 20 × cos 35), about (0.28, -0.57, 0.77).
        Play("mouse 10 -100");
        Assert.Equal(0.28f, CameraTransform.forward.x, 2); // 20 degrees of yaw, 35 of pitch
        Assert.Equal(-0.57f, CameraTransform.forward.y, 2); // pitch held at 35 degrees
        // Once F is pressed at the stone, the mouse is expected to stop turning the camera. The
        // camera should sit 2 above the stone and 4 back along its unchanged view direction.
        Play("go Stone", "press F");
        var before = CameraTransform.forward;
        Play("mouse 10 0");
        Assert.Equal(before, CameraTransform.forward);
        Assert.Equal(Find("Stone").transform.position + Vector3.up * 2 - before * 4, CameraTransform.position);
    }

    [Fact]
    public void FourQuestsFromHaldrikToTheEndScreen()
    {
        StartPlaying();
        Play("go Note", "press F");
        Assert.False(Talking); // the note waits for the first quest
        Play("go Haldrik");
        Assert.Contains("InfoPanel", Shown());
        Play("press F");
        // Talking to Haldrik is expected to switch to his camera, hold the player and set the
        // first quest's text at once.
        Assert.True(Find("Haldrik Camera").GetComponent<Camera>().enabled && Talking && Held);
        Assert.Equal("Отправляйся к дому Скалдрена.", QuestText);
        // Q is expected to end the talk and hand the main camera and movement back.
        Play("press Q");
        Assert.True(Find("Main Camera").GetComponent<Camera>().enabled);
        Assert.False(Talking || Held);
        Play("go MusicZone");
        Assert.DoesNotContain("InfoPanel", Shown());
        Play("go Note", "press F");
        Assert.True(Talking);
        // The first five shown names must be exactly these, in this order.
        Assert.Equal(new[] { "InventoryPanel", "NoteIcon", "QuestPanel", "QuestText", "MarkerMountain" },
            Shown()[..5]);
        Assert.Null(Find("NoteModel"));
        Play("press Return", "press Return", "press Alpha1");
        Assert.Contains("NoteDescription", Shown());
        Play("press Alpha1", "press Alpha1", "press Escape");
        Assert.DoesNotContain("NoteDescription", Shown());
        Play("press Escape", "go Wizard", "press F");
        Assert.True(Find("Wizard Camera").GetComponent<Camera>().enabled && Talking);
        Assert.Contains("MarkerForest", Shown());
        Play("press Return", "press Return", "press F");
        Assert.False(Talking);
        Play("go Stone", "press F");
        Assert.Contains("StoneIcon", Shown());
        Assert.Contains("MarkerQuest", Shown());
        Assert.Null(Find("StoneModel"));
        Assert.Equal("Ты отыскал артефакт! Возвращайся к Хальдрику как можно скорее.", QuestText);
        Play("press Return", "press Return");
        Assert.False(Get<Artefact>().isArtefactActive); // the stone's talk released its own locks
        // The 47 waited here are expected to leave the end panel about half faded in, with the
        // cursor shown.
        Play("go Haldrik", "press F", "press Return", "press Return", "wait 47");
        Assert.True(Get<QuestManager>().questForthCompleted);
        Assert.DoesNotContain("MarkerQuest", Shown());
        Assert.True(Cursor.visible);
        Assert.Equal(0.5f, Find("EndPanel").GetComponent<CanvasGroup>().alpha, 1);
        Assert.Equal("Ты справился с поручением Хальдрика. Пока можешь отдыхать. Но только пока...", QuestText);
        Play("call EndScript.ExitToMainMenu");
        Assert.Equal("MainMenu", Scenes.Current);
    }

    [Fact]
    public void EscapePausesAndResumesAndQEndsTheOpeningTalk()
    {
        Start("MainScene");
        Play("wait 1", "press Q");
        Assert.False(Talking || Held);
        Play("go Haldrik", "press F", "press Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("PauseMenu", Shown());
        Assert.DoesNotContain("QuestPanel", Shown());
        Assert.DoesNotContain("InventoryPanel", Shown());
        Assert.True(Cursor.visible && Held);
        Assert.False(ConversationManager.Instance.AudioPlayer.isPlaying);
        Play("call PauseScript.SettingsButton");
        Assert.Contains("PauseSettings", Shown());
        Play("call PauseScript.ExitSettings", "press Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("PauseMenu", Shown());
        Assert.True(ConversationManager.Instance.AudioPlayer.isPlaying && Held);
        Play("call PauseScript.QuitGame");
        Assert.Equal("MainMenu", Scenes.Current);
    }

    [Fact]
    public void SlidersSetTheMixerInDecibels()
    {
        Start("MainScene");
        Play("wait 1");
        Assert.Contains("volume: Master 0.0 dB, Music -14.0 dB, Dialogue 0.0 dB", Program.Show());
        Play("set MasterVolume 0.5", "set MusicVolume 0", "set DialogueVolume 1");
        // The expected -6.0 dB for 0.5 matches 20 × log10(0.5) ≈ -6.02, and 1 gives 0 dB. Zero has
        // no logarithm, so it is expected at -80 dB.
        Assert.Contains("volume: Master -6.0 dB, Music -80.0 dB, Dialogue 0.0 dB", Program.Show());
    }

    [Fact]
    public void StartPanelCursorMusicZoneAndBlackScreenFade()
    {
        StartPlaying();
        Assert.False(Cursor.visible);
        Play("call CursorManager.UnlockCursor");
        Assert.True(Cursor.visible);
        Play("call CursorManager.LockCursor");
        Assert.False(Cursor.visible);
        Play("call TogglePress.HideStartInfoUI");
        Assert.DoesNotContain("StartInfoPanel", Shown());
        Play("call TogglePress.ShowStartInfoUI");
        Assert.Contains("StartInfoPanel", Shown());
        Play("go MusicZone");
        Assert.Contains("playing: Forest theme", Program.Show());
        // After 48 the fade screen is expected half opaque, and after 60 more it is no longer
        // shown.
        Play("call BlackScreenFade.StartBlack", "wait 48");
        Assert.Equal(0.5f, Find("FadeScreen").GetComponent<Image>().color.a, 2);
        Play("wait 60");
        Assert.DoesNotContain("FadeScreen", Shown());
    }
}
