/*
 * Plays rounds through GameRun scripts and checks the printed state. It covers start, doors and
 * music, ice bullets, damage and records, the camera's size and position, blood masks, stopping
 * and the next ragdoll, tutorial steps and zero gravity. Most tests begin from PLAYING, which
 * enters story, places an ice gun at x = -6 and waits 34 frames after START so the round is in
 * play. Run gives each script its own GameRun and appends quit.
 */
using Xunit;

/// <summary>Playing a round and clearing it: start, doors, weapons, damage, camera, masks, stop, the next ragdoll.</summary>
public class RoundTests
{
    /// <summary>
    /// Prints the game state, which reads build or play in these scripts.
    /// </summary>
    const string STATE = "call - Game get_state";

    // Story with an ice gun on the left; the round started and the doors shut.
    static readonly object[] PLAYING = { GameRun.Enter("play"), "click Canvas/BuildingGUI_mobile/weapons/weapon_27",
        "mouse -6 0 move", "mouse -6 0 down", "mouse -6 0 up", "click Canvas/BuildingGUI_mobile/delete",
        "click Canvas/IngameGUI/start", "frames 34" };

    /// <summary>
    /// Each call uses its own GameRun, which is disposed once the output has been returned.
    /// </summary>
    static string Run(params object[] commands)
    {
        using GameRun game = new GameRun();
        return game.Run(commands, "quit");
    }

    [Fact]
    public void StartDropsTheRagdollShutsTheDoorsThenTheWeaponsPlay()
    {
        // Two frames after START, the state is still build while the ragdoll is dropped, game
        // music plays and the doors have open then close triggers. After 32 more frames, 34 in
        // all, the state reaches play.
        string output = Run(GameRun.Enter("play"), "click Canvas/IngameGUI/start", "frames 2", STATE, "call ragdoll Ragdoll get_dropped",
            "call - MusicController IsGameMusic", "call GameBackground/door/holder/border Animator Triggered", "frames 32", STATE, "show");
        Assert.Contains("=> build\n=> True\n=> True\n=> [open, close]\n=> play\n", output);
        Assert.Contains("Canvas/IngameGUI/stop/Text: STOP", output);
        // From the play state onward, the start label is gone and STOP shows instead.
        Assert.DoesNotContain("Canvas/IngameGUI/start/Text", output.Substring(output.LastIndexOf("=> play")));
    }

    [Fact]
    public void IceBulletsFreezeOnWallsAndHurtTheRagdollUntilTheRoundEnds()
    {
        // Tutorial step 3 is set and the round plays for 35 frames. A bullet hitting the left wall
        // shows its stick part, hides its full part, has no Rigidbody2D, and leaves frost at 180
        // degrees that is gone 45 frames later.
        string output = Run(PLAYING, "call - GameSave SetTutorialProgress2 3", "call PlacementGrid/icegun icegun get_isPlaying",
            "frames 35", "send ice_bullet OnTriggerEnter2D walls/left_wall", "frames 1",
            "call ice_bullet/stick GameObject get_activeSelf", "call ice_bullet/full GameObject get_activeSelf",
            "call ice_bullet Rigidbody2D velocity", "call \"frost(Clone)\" Transform get_eulerAngles",
            "frames 45", "call \"frost(Clone)\" Transform get_eulerAngles",
            "send ice_bullet OnTriggerEnter2D ragdoll/body", "call ragdoll/body Transform get_childCount", "frames 1", "show",
            "call ragdoll Ragdoll TakeDamage 900", "frames 1", "call Canvas/IngameGUI/start_blink GameObject get_activeSelf",
            "call - GameSave GetTutorialProgress", "call - GameSave GetDamageRecord");
        // The bare 3 is printed by the tutorial setter, and hitting the body adds one child to it.
        Assert.Contains("3\n=> True\n=> True\n=> False\nerror: ice_bullet has no Rigidbody2D\n=> (0.00, 0.00, 180.00)\nerror: no object at frost(Clone)\n=> 1\n", output);
        Assert.Contains("Canvas/HealthGUI/damage: Damage: 150", output);
        Assert.Contains("Canvas/HealthGUI/new_record: NEW RECORD", output);
        // Ending the round moves the tutorial to step 4, lights the start blink and records 150 +
        // 900 = 1050.
        Assert.EndsWith("\n4\n=> True\n=> 4\n=> 1050\n", output);
    }

    [Fact]
    public void CameraFitsTheCanvasZoomsShakesAndSwitchesLayers()
    {
        const string CAMERA = "call \"Main Camera\" ";
        // Reads the camera size before GoToGame, in game, after a trip to the menu, zoomed and
        // eased back. It then applies two zero shakes and reads the culling mask and black scene
        // in fatality mode and normal mode.
        string output = Run(PLAYING, "frames 60", CAMERA + "MainCamera GetSize", CAMERA + "MainCamera GoToGame", "frames 60",
            CAMERA + "MainCamera GetSize", CAMERA + "MainCamera GoToMenu", "frames 5", CAMERA + "MainCamera GoToGame", "frames 60",
            CAMERA + "MainCamera GetSize", CAMERA + "MainCamera SetInZoom true", "frames 40", CAMERA + "MainCamera GetSize",
            CAMERA + "MainCamera SetInZoom false", "frames 90", CAMERA + "MainCamera GetSize",
            CAMERA + "MainCamera Shake 0", CAMERA + "MainCamera Shake 0", "call Managers/InputManager MyInputManager get_vibration",
            CAMERA + "MainCamera FatalityMode", CAMERA + "Camera cullingMask", "call GameBackground/black_scene GameObject get_activeSelf",
            CAMERA + "MainCamera NormalMode", CAMERA + "Camera cullingMask", "call GameBackground/black_scene GameObject get_activeSelf");
        // The in-game size of 4.55625 returns both after the menu trip and 90 frames after the 2.5
        // zoom ends.
        Assert.Contains("=> 5.923125\n=> 4.55625\n=> 4.55625\n=> 2.5\n=> 4.55625\n=> (0.32, 0.32)\n=> 629280\n=> True\n=> 4194103\n=> False", output);
    }

    [Fact]
    public void AfterAZoomTheCameraEasesBackToWhereItWas()
    {
        const string CAMERA = "call \"Main Camera\" MainCamera ", POSITION = "call \"Main Camera\" Transform get_position";
        // Zoom moves the camera from y -0.40 to 1.77. One frame after the zoom ends it sits at
        // 1.55, and 90 frames later it is back at -0.40, with z kept at -10.
        string output = Run(PLAYING, POSITION, CAMERA + "SetInZoom true", "frames 40", POSITION, CAMERA + "SetInZoom false", "frames 1", POSITION,
            "frames 90", POSITION);
        Assert.Contains("=> (0.00, -0.40, -10.00)\n=> (0.00, 1.77, -10.00)\n=> (0.00, 1.55, -10.00)\n=> (0.00, -0.40, -10.00)\n", output);
    }

    [Fact]
    public void BloodMasksRenderForOneFrame()
    {
        const string MASK = "call Managers/MaskManager";
        // GenerateMask enables the mask camera, one frame later the decal camera reads disabled,
        // and the spike quad reports a size of 19.20 by 8.60.
        string output = Run(GameRun.Enter("play"), "call - MaskManager set_needMask 1", MASK + " MaskManager GenerateMask",
            MASK + "/MaskCamera Camera get_enabled", "frames 1", MASK + "/DecalCamera Camera get_enabled",
            MASK + "/backForSpike MeshQuad get_size", MASK + " MaskManager SetOn false", "frames 1", MASK + "/MaskCamera Camera get_enabled");
        Assert.Contains("=> True\n=> False\n=> (19.20, 8.60)\n=> True\n", output);
    }

    [Fact]
    public void TwoRoundsWithAStopBetweenKeepTheLayoutAndTheRecord()
    {
        using GameRun game = new GameRun();
        // One round deals 150 damage and presses STOP. It then waits 16 frames to reach build with
        // the ice gun idle, and 35 more frames for the next ragdoll.
        object[] round = { "call ragdoll Ragdoll TakeDamage 150", "frames 1", "show", "click Canvas/IngameGUI/stop", "frames 16", STATE, "call PlacementGrid/icegun icegun get_isPlaying", "frames 35",
            "call ragdoll Ragdoll get_id", "show" };
        // Two rounds on one GameRun: the ragdoll id reads 2 after the first stop and 3 after the
        // second.
        string output = game.Run(PLAYING, round, "click Canvas/IngameGUI/start", "frames 34", round, "quit");
        // Pieces minus one gives how often the 150 damage line appears, which is once per round.
        Assert.Equal(2, output.Split("Canvas/HealthGUI/damage: Damage: 150").Length - 1);
        Assert.Contains("=> build\n=> False\n=> 2\n", output);
        Assert.Contains("=> build\n=> False\n=> 3\n", output);
        Assert.Contains("Canvas/damage_stats: Round 2: 150", output);

        // A new run keeps the ice gun, and the record stays at 150 rather than the 300 that both
        // rounds add up to.
        output = game.Run(GameRun.Enter("play"), "call PlacementGrid PlacementGrid GetPlacedObjects", "show", "quit");
        Assert.Contains("=> [PlacementGrid/icegun]", output);
        Assert.Contains("Canvas/HealthGUI/record: Record: 150", output);
    }

    [Fact]
    public void TutorialButtonActsOnlyAtStepSeven()
    {
        using GameRun game = new GameRun();
        // At step 0 the tutorial button changes nothing; at step 7 it moves the tutorial to 8 and
        // four achievements become visible.
        string output = game.Run(GameRun.Enter("play"), "click Canvas/tutorial_holder/money_weapons_tutorial", "call - GameSave GetTutorialProgress",
            "call - GameSave SetTutorialProgress2 7", "click Canvas/tutorial_holder/money_weapons_tutorial", "call Canvas/BaseGUI BaseGUI get_visibleAchievements", "quit");
        Assert.Contains("=> 0\n7\n8\n=> 4\n", output);
        // A later run still reads 8, so the step was saved.
        Assert.Contains("=> 8", game.Run("frames 1", "call - GameSave GetTutorialProgress", "quit"));
    }

    [Fact]
    public void HiderAnimationEventsOpenAndCloseItsWeapon()
    {
        // DoorsOpened turns the hider's weapon on and DoorsClosed turns it off.
        string output = Run(PLAYING, "send walls/hider/anim DoorsOpened", "call walls/hider/weapon GameObject get_activeSelf",
            "send walls/hider/anim DoorsClosed", "call walls/hider/weapon GameObject get_activeSelf");
        Assert.Contains("=> True\n=> False\n", output);
    }

    [Fact]
    public void ZeroGravityActsOnTheLiveRagdoll()
    {
        // ZeroG sets the body's gravity scale to 0 and plays the effect, and after ReduceZeroG an
        // arm reads 0.25.
        string output = Run(PLAYING, "call Game Game ZeroG", "call ragdoll/body Rigidbody2D gravityScale",
            "call Managers/ZeroGEffect ZeroGEffect get_isPlaying", "call Game Game ReduceZeroG", "call ragdoll/arm_l Rigidbody2D gravityScale");
        Assert.Contains("=> 0\n=> True\n=> 0.25\n", output);
    }
}
