/*
 * Drives the game through GameRun command scripts and checks the printed results for each mode. It
 * covers story restoring what an earlier run saved, a damage record opening desert and sandbox,
 * the door and ragdoll intro, pause and exit, and menu details. Several tests call Run more than
 * once on one GameRun, so what one run saves and quits with is read back by the next. Output is
 * matched with Contains on joined lines, so the order of calls in a script fixes the order of the
 * lines being matched.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Entering story, sandbox and desert; the building room; pause and back to the menu.</summary>
public class ModeTests
{
    const string MENU = GameRun.MENU;

    /// <summary>
    /// Shorthand that forwards to GameRun.Place; the type number picks the weapon, and later
    /// asserts show type 0 placing a pistol and type 10 a saw.
    /// </summary>
    static object[] Place(int type, float x, float y) { return GameRun.Place(type, x, y); }

    [Fact]
    public void StoryBringsBackTheSavedLayoutUpgradesTutorialAndRecord()
    {
        using GameRun game = new GameRun();
        // Builds 39 comma-separated upgrade levels: 0, then 2, then 37 zeros, so the list read
        // back must open with [0, 2, 0, and close with 0].
        string levels = "0,2" + string.Concat(Enumerable.Repeat(",0", 37));
        // The first run saves the layout, the upgrades, tutorial step 7 and a 900 record, then
        // quits, so the next run on the same GameRun has to load them.
        game.Run(GameRun.Enter("play"), Place(10, 3, 1), "call PlacementGrid PlacementGrid _SaveObjects",
            "call - GameSave SetUpgrades " + levels, "call - GameSave SetTutorialProgress2 7",
            "call - GameSave UpdateLabStoryDamageRecord 900", "call - GameSave Save", "quit");

        string output = game.Run(GameRun.Enter("play"), "call PlacementGrid PlacementGrid GetPlacedObjects",
            "call PlacementGrid/saw Transform get_position", "call Canvas/UpgradesGUI UpgradesGUI GetWeaponLevels",
            "call Canvas/BaseGUI BaseGUI get_visibleAchievements", "show");
        // The saw placed at (3, 1) comes back at that spot with z 0, and the upgrade list follows
        // it.
        Assert.Contains("=> [PlacementGrid/saw]\n=> (3.00, 1.00, 0.00)\n=> [0, 2, 0,", output);
        // The end of the upgrade list, then the visible achievement count of 4, read with tutorial
        // step 7 restored.
        Assert.Contains("0]\n=> 4\n", output);
        Assert.Contains("Canvas/HealthGUI/record: Record: 900", output);
        Assert.Contains("Canvas/AchievementProgress/Text: 0/120", output);
    }

    [Fact]
    public void StoryRecordOpensDesertAndSandboxWhichHaveTheirOwnRooms()
    {
        using GameRun game = new GameRun();
        game.Run("frames 2", "call - GameSave UpdateLabStoryDamageRecord 17000", "call - GameSave Save", "quit");
        // After a 17000 record is saved, the menu is shown, a round is entered, and pause then
        // exit lead back to the menu for a second look.
        string output = game.Run("frames 3", "show", GameRun.Enter("play"), "show",
            "click Canvas/IngameGUI/pause", "click Canvas/pause_menu/exit", "frames 3", "show", "quit");
        // Each show prints the version line, so splitting on it separates what came before the
        // first one from what came after it.
        string[] shows = output.Split("Canvas/version: 1.2.1");
        // Before any round, the sandbox button is listed but not pressable, while desert already
        // is.
        Assert.Contains("button " + MENU + "sandbox (not pressable)", shows[0]);
        Assert.Contains("button " + MENU + "desert\n", shows[0]);
        Assert.Contains("Canvas/sandbox_open: SANDBOX OPEN", shows[1]);
        Assert.Contains("button " + MENU + "sandbox\n", shows[1]);

        // In sandbox, the mode label reads SANDBOX, the building money line shows €0, no tutorial
        // appears, every menu button is pressable and weapon levels start at 3.
        output = game.Run(GameRun.Enter("sandbox"), "show", "call Canvas/UpgradesGUI UpgradesGUI GetWeaponLevels", "quit");
        Assert.Contains("Canvas/BaseGUI/mode_label: SANDBOX", output);
        Assert.Contains("Canvas/BuildingGUI_mobile/euros: €0", output);
        Assert.DoesNotContain("tutorial_holder", output);
        Assert.DoesNotContain("money_weapons_tutorial", output);
        Assert.DoesNotContain("(not pressable)", output);
        Assert.Contains("=> [3, 3, 3,", output);

        // A pistol is placed in desert and saved through the destroyer save; desert swaps the
        // spike material and moves the background.
        output = game.Run(GameRun.Enter("desert"), Place(0, -2, 0), "call PlacementGrid PlacementGrid _SaveDestroyerObjects", "show",
            "call Managers/MaskManager/backForSpike MeshRenderer material", "call GameBackground/scene/destroyerBack Transform localPosition", "quit");
        Assert.Contains("Canvas/BaseGUI/mode_label: DESERT", output);
        Assert.Contains("Canvas/HealthGUI/record: Record: 16100", output);
        Assert.Contains("=> desert_spikes (Material)\n=> (0.00, -0.34, 0.00)", output);

        // Story and desert keep separate layouts: story reads empty, while desert still holds the
        // pistol saved above.
        output = game.Run(GameRun.Enter("play"), "call PlacementGrid PlacementGrid GetPlacedObjects", "quit");
        Assert.Contains("=> []", output);
        output = game.Run(GameRun.Enter("desert"), "call PlacementGrid PlacementGrid GetPlacedObjects", "quit");
        Assert.Contains("=> [PlacementGrid/pistol]", output);
    }

    [Fact]
    public void DoorsOpenThenTheRagdollComesIn()
    {
        using GameRun game = new GameRun();
        // Ten frames after PLAY, the door border has only the open trigger, and thirty frames
        // later the first ragdoll has id 1. The background is then shown normal, black and normal
        // again.
        string output = game.Run("frames 3", "click " + MENU + "play", "frames 10", "call GameBackground/door/holder/border Animator Triggered",
            "call - Game get_instance", "frames 30", "call ragdoll Ragdoll get_id", "show",
            "call GameBackground GameBackground ShowBlack", "show", "call GameBackground GameBackground ShowNormal", "show");
        Assert.Contains("=> [open]\n", output);
        Assert.Contains("=> 1\n", output);
        // Each show has a damage_stats line, so the pieces line up with the three shows; the start
        // counter is missing from the black view and back afterwards.
        string[] shows = output.Split("Canvas/damage_stats: ");
        Assert.Contains("Canvas/HealthGUI/damage: Damage: 0", shows[0]);
        Assert.Contains("Canvas/tutorial_holder/Text: Choose a weapon below", shows[0]);
        Assert.Contains("GameBackground/countStarts/count: 0", shows[0]);
        Assert.DoesNotContain("GameBackground/countStarts", shows[1]);
        Assert.Contains("GameBackground/countStarts/count: 0", shows[2]);
    }

    [Fact]
    public void PauseShowsAndHidesAndExitLeadsBackToTheMenu()
    {
        using GameRun game = new GameRun();
        // Pause, resume, pause and exit, then enter play again. After splitting on the PAUSE
        // label, the second piece holds the open pause menu. The third piece starts at the resumed
        // view, which has no pause menu, and runs into the menu shown after exit.
        string output = game.Run(GameRun.Enter("play"), "click Canvas/IngameGUI/pause", "show", "click Canvas/pause_menu/resume", "show",
            "click Canvas/IngameGUI/pause", "click Canvas/pause_menu/exit", "frames 3", "show", GameRun.Enter("play"), "show");
        string[] shows = output.Split("Canvas/IngameGUI/pause/Text: PAUSE");
        Assert.Contains("Canvas/pause_menu/resume/Text: RESUME", shows[1]);
        Assert.DoesNotContain("pause_menu", shows[2]);
        Assert.Contains(MENU + "play/Text: PLAY", shows[2]);
        Assert.Contains(MENU + "play/progress_txt: 0/120", shows[2]);
        Assert.Contains("Canvas/IngameGUI/start/Text: START", shows[2]);
        Assert.Contains("Canvas/HealthGUI/damage: Damage: 0", shows[3]);
    }

    [Fact]
    public void GridIgnoresSelectionWhileTheFullVersionScreenIsOpen()
    {
        using GameRun game = new GameRun();
        // Opening the full version screen blocks the grid: tapping the pistol leaves it at state
        // 2. After the screen is closed and one frame passes, the same tap shows selection and
        // state 1.
        string output = game.Run(GameRun.Enter("play"), Place(0, 2, 2), "click Canvas/BuildingGUI_mobile/full_version",
            "mouse 2 2 down", "mouse 2 2 up", "call PlacementGrid/pistol GridElement GetState",
            "click Canvas/WeaponSelection/close", "frames 1",
            "mouse 2 2 down", "mouse 2 2 up", "call PlacementGrid/pistol GridElement GetState");
        Assert.Contains("Analytics: screen Buy Full Version Screen\n=> 2\nshow selection\n=> 1\n", output);
    }

    [Fact]
    public void MenuDropsThePcDoorsAndKeepsAnalytics()
    {
        using GameRun game = new GameRun();
        // On the menu the doors holder keeps one child, and entering play logs the Game screen to
        // analytics.
        string output = game.Run("frames 2", "call Canvas/doors_holder Transform get_childCount", GameRun.Enter("play"));
        Assert.Contains("=> 1\n", output);
        Assert.Contains("Analytics: screen Game", output);
    }
}
