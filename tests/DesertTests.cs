/*
 * Drives desert mode through GameRun's host commands and checks the printed scene dump and call
 * results. DesertOpen first saves a lab story damage record above the 16100 that the menu shows as
 * the desert goal. Each test then reuses that GameRun, so every later Run call gets fresh static
 * game state but the same data folder and save. A test enters the mode with PLAYING, moves or
 * turns ragdoll/body by hand and waits frames. It then splits the output on the mode label each
 * show prints, so each show can be checked on its own. Some tests run again to see that records
 * survive a restart.
 */
using System.IO;
using Xunit;

/// <summary>Desert mode: record lines, records, the record panel, the minimap; records kept and shared.</summary>
public class DesertTests
{
    /// <summary>
    /// The leading quote opens a quoted command argument; callers close it after the rest of the
    /// path, and assertions strip it with Trim('"') to match the plain path the show prints.
    /// </summary>
    const string RECORDS = "\"DestroyerMode(Clone)/DestroyerMode/";
    const string PANEL = "\"Canvas/recordGUI(Clone)/";
    /// <summary>
    /// Enters desert from the menu, presses start and waits 34 frames before the test acts on the
    /// body.
    /// </summary>
    static readonly object[] PLAYING = { GameRun.Enter("desert"), "click Canvas/IngameGUI/start", "frames 34" };
    // The physics' part of a throw: up and to the right, then the body comes to rest and the panel opens.
    static readonly object[] THROW = { "move ragdoll/body 12 8 6 6", "frames 3", "move ragdoll/body 16 2 0 0", "frames 95" };

    /// <summary>
    /// Builds the GameRun every desert test uses, with desert already open in its save.
    /// </summary>
    static GameRun DesertOpen()
    {
        GameRun game = new GameRun();
        // 17000 is above the 16100 the menu asks for desert; the save is written and the run
        // quits, while the data folder stays for the test's own runs.
        game.Run("frames 2", "call - GameSave UpdateLabStoryDamageRecord 17000", "call - GameSave Save", "quit");
        return game;
    }

    [Fact]
    public void RecordLinesShowWhenPlayStartsAndFollowTheBody()
    {
        using GameRun game = DesertOpen();
        // The first show comes right after start, the second after the body is moved to x 12 and
        // two frames pass; the position call then reads where the second record line stands.
        string output = game.Run(PLAYING, "show", "move ragdoll/body 12 2 6 0", "frames 2", "show",
            "call " + RECORDS + "recordLine(Clone)[1]\" Transform get_position", "quit");
        // shows[0] is the output before the first mode label, so shows[1] and shows[2] follow the
        // first and second show.
        string[] shows = output.Split("Canvas/BaseGUI/mode_label: DESERT");
        // N occurrences split into N + 1 parts, so this asks for exactly three record texts
        // reading 0.0 before the body moves.
        Assert.Equal(3, shows[1].Split("recordText(Clone): 0.0").Length - 1);
        Assert.Contains(RECORDS.Trim('"') + "recordLine(Clone)/recordText(Clone): 2.7", shows[2]);
        Assert.Contains(RECORDS.Trim('"') + "currentRightPos/recordText(Clone): 2.7", shows[2]);
        // The record line's x matches the body's x of 12.
        Assert.Contains("=> (12.00, ", shows[2]);
    }

    [Fact]
    public void ThrowKeepsItsRecordsAndTheWindFollowsTheSpeed()
    {
        using GameRun game = DesertOpen();
        const string CONTACT = "send ragdoll/body OnCollision";
        // The body is sent upward at speed 10 before the wind volume is read. Its angle is then
        // set to 300, 250, 200 and 240, one frame apart, and contacts are sent by hand: it touches
        // the floor and left wall, leaves the wall, leaves the floor for 3 frames and lands, then
        // is stopped for 95 frames until the panel opens.
        string output = game.Run(PLAYING, "move ragdoll/body 0 5 0 10", "frames 5", "call - DesertSounds get_targetWindVolume",
            "call ragdoll/body Transform set_eulerAngles 0,0,300", "frames 1", "call ragdoll/body Transform set_eulerAngles 0,0,250", "frames 1",
            "call ragdoll/body Transform set_eulerAngles 0,0,200", "frames 1", "call ragdoll/body Transform set_eulerAngles 0,0,240", "frames 1",
            CONTACT + "Enter2D walls/floor", CONTACT + "Enter2D walls/left_wall", "frames 3", CONTACT + "Exit2D walls/left_wall",
            "frames 30", CONTACT + "Exit2D walls/floor", "frames 3", CONTACT + "Enter2D walls/floor",
            "move ragdoll/body 0 0 0 0", "frames 95", "show", "quit");
        Assert.Contains("=> 0.0875\n", output);
        Assert.Contains(PANEL.Trim('"') + "stat/clockwise/center/Text: 100°", output);
        // The 40° counterclockwise is the one increasing step, 200 to 240; the expected 100°
        // clockwise matches the two 50° steps from 300 to 250 to 200.
        Assert.Contains(PANEL.Trim('"') + "stat/counterClockwise/center/Text: 40°", output);
        Assert.Contains(PANEL.Trim('"') + "stat/maxSpeed/center/Text: 9 m/s", output);
        Assert.Contains(PANEL.Trim('"') + "stat/height/center/Text: 1.4 m", output);
        Assert.Contains(PANEL.Trim('"') + "stat/flightTime/center/Text: 0.5 s", output);
    }

    [Fact]
    public void PanelOpensAfterARestShowsRecordsAndTheMenuShowsTheBestDistance()
    {
        using GameRun game = DesertOpen();
        // The language is set to RU before entering, so the labels print in Russian and the split
        // below uses the Russian mode label.
        string output = game.Run("frames 2", "call - Localization set_currentLanguage RU", PLAYING, THROW, "show", "click " + PANEL + "exitButton\"",
            "frames 1", "show", "click Canvas/IngameGUI/stop", "frames 20", "quit");
        // The panel prints ahead of the label, so shows[0] holds the first throw's panel and
        // shows[1] covers the show after the exit button.
        string[] shows = output.Split("Canvas/BaseGUI/mode_label: ПУСТЫНЯ");
        Assert.Contains(PANEL.Trim('"') + "stat/right/left/Text: Вправо", shows[0]);
        Assert.Contains(PANEL.Trim('"') + "stat/right/right/Text: 6.2 m", shows[0]);
        // The first throw shows no new-record mark.
        Assert.DoesNotContain("isRecord", shows[0]);
        Assert.DoesNotContain("recordGUI", shows[1]);

        // A second run on the same data folder: a throw to the left marks a new left record, while
        // the first run's right record of 6.2 m still shows.
        output = game.Run(PLAYING, "move ragdoll/body -14 2 0 0", "frames 95", "show", "quit");
        Assert.Contains(PANEL.Trim('"') + "stat/left/isRecord: Новый рекорд!", output);
        Assert.Contains(PANEL.Trim('"') + "stat/right/right/Text: 6.2 m", output);
        Assert.DoesNotContain("stat/right/isRecord", output);

        // A third run stays in the menu, where the desert button shows the best distance and its
        // right icon is active.
        output = game.Run("frames 3", "show", "call " + GameRun.MENU + "desert/icon/right GameObject get_activeSelf", "quit");
        Assert.Contains(GameRun.MENU + "desert/progress_txt: 6.2 m", output);
        Assert.EndsWith("=> True\n", output);
    }

    [Fact]
    public void CurrentLineReadsTheBodyThePanelWaitsForThreeSecondsOfRestAndTurnsStartFromEachBody()
    {
        using GameRun game = DesertOpen();
        // At rest 2 s, then a 1 s throw up and to the right, turned 60°; it lands and rests 2 s, then 1 s more. The next throw never turns.
        string output = game.Run(PLAYING, "frames 60", "move ragdoll/body 11.6 6 0 5", "call ragdoll/body Transform set_eulerAngles 0,0,60",
            "frames 30", "show", "move ragdoll/body 11.6 6 0 0", "frames 60", "show", "frames 35", "show", "click " + PANEL + "exitButton\"",
            "click Canvas/IngameGUI/stop", "frames 50", "click Canvas/IngameGUI/start", "frames 129", "show", "quit");
        // Each part holds the end of one show and the panel (a Canvas child ahead of the label) of the next.
        string[] shows = output.Split("Canvas/BaseGUI/mode_label: DESERT");
        // shows[1] holds the first show, 30 frames into flight where x 11.6 reads 2.4, and the
        // slot of the second show's panel, still empty after 2 s of rest.
        Assert.Contains(RECORDS.Trim('"') + "currentRightPos/recordText(Clone): 2.4", shows[1]);
        Assert.DoesNotContain("recordGUI", shows[1]);
        // Only after 35 more frames does the panel open, with the first body's 60° turn counted
        // counterclockwise.
        Assert.Contains(PANEL.Trim('"') + "stat/counterClockwise/center/Text: 60°", shows[2]);
        // The second body, started after stop and start, never turns, so its clockwise count
        // starts again at zero.
        Assert.Contains(PANEL.Trim('"') + "stat/clockwise/center/Text: 0°", shows[3]);
    }

    [Fact]
    public void StopResetsTheThrowButKeepsTheRecordsAndTheFlagResetsThem()
    {
        using GameRun game = DesertOpen();
        // After a throw, stop and 20 frames, the right record is read, the records object's reset
        // flag is set, and after one frame the record is read again.
        string output = game.Run(PLAYING, THROW, "click Canvas/IngameGUI/stop", "frames 20", "show",
            "call - DestroyerModeRecords get_rightRecord",
            "call " + RECORDS.TrimEnd('/') + "\" DestroyerModeRecords m_resetRecords true", "frames 1",
            "call - DestroyerModeRecords get_rightRecord", "call - GameSave IsDesertFirstStart", "quit");
        // Only the last show, after stop, is checked.
        string show = output.Substring(output.LastIndexOf("Canvas/BaseGUI/mode_label"));
        Assert.DoesNotContain("recordText", show);
        Assert.DoesNotContain("recordGUI", show);
        // The stored right record, 16, matches the x where THROW leaves the body.
        Assert.Contains("=> 16\n", show);
        // After the flag the right record reads 8.9 and IsDesertFirstStart returns true.
        Assert.EndsWith("=> 8.9\n=> True\n", output);
    }

    [Fact]
    public void MinimapSitsOnTheCanvasAndFollowsTheBody()
    {
        using GameRun game = DesertOpen();
        // GetChild 0 confirms the minimap is the Canvas's first child.
        string output = game.Run(PLAYING, "call Canvas Transform GetChild 0", "move ragdoll/body 12 8 0 6", "frames 2",
            "call \"Canvas/MiniMap/ragdollIcon(Clone)\" Transform localPosition", "call \"Canvas/MiniMap/ragdollIcon(Clone)\" Transform get_eulerAngles",
            "call \"Canvas/MiniMap/mapLine(Clone)[1]\" Transform localPosition", "quit");
        // With the body at (12, 8), the icon sits at local (12, -87.80), unturned, and the second
        // map line at (12, -10).
        Assert.Contains("=> Canvas/MiniMap\n=> (12.00, -87.80, 0.00)\n=> (0.00, 0.00, 0.00)\n=> (12.00, -10.00, 0.00)", output);
    }

    [Fact]
    public void TwoThrowsThenTheMenuStillChangesItsLanguage()
    {
        using GameRun game = DesertOpen();
        // Two full throws with a stop between, then pause, exit to the menu and a language change;
        // no exception text may be printed and the menu must turn Russian.
        string output = game.Run(PLAYING, THROW, "click " + PANEL + "exitButton\"", "click Canvas/IngameGUI/stop", "frames 50",
            "click Canvas/IngameGUI/start", "frames 34", THROW, "click " + PANEL + "exitButton\"",
            "click Canvas/IngameGUI/pause", "click Canvas/pause_menu/exit", "frames 3",
            "call Canvas/doors_holder/doors_mobile/doorRight/options/lang_android Dropdown set_value 1", "show", "quit");
        Assert.DoesNotContain("Exception", output);
        Assert.Contains(GameRun.MENU + "play/Text: ИГРАТЬ", output);
    }

    [Fact]
    public void SharingFromThePanelSavesTheRecordsAndSharesTheDistance()
    {
        using GameRun game = DesertOpen();
        // Sharing from the panel writes screenshot.png into the data folder and prints the share
        // text; the count of starts then reads 3.
        string output = game.Run(PLAYING, THROW, "click " + PANEL + "shareButton\"", "frames 3", "call Game Game get_countStarts", "quit");
        Assert.Contains("text 'I reached 6.2 meters in desert mode in #", output);
        Assert.Contains("! https://links.example/android', image file://" + game.File("screenshot.png"), output);
        Assert.True(File.Exists(game.File("screenshot.png")));
        Assert.Contains("=> 3", output);
    }
}
