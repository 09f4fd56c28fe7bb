/*
 * Checks building on the play grid through pointer presses and direct calls. Each test goes
 * through Run, which makes a new GameRun, enters play, runs the commands, quits and disposes it.
 * No state or data folder carries over between tests. Weapons are chosen by button number and
 * placed by a press (move, down, up) at world coordinates. The delete button removes the piece
 * that follows the pointer. Results come as "=> " lines from calls and as show lines with money,
 * counters and button state.
 */
using System.Linq;
using Xunit;

/// <summary>Building on the grid: placing, refusing, picking up, deleting, pairs and variants, premium weapons.</summary>
public class GridTests
{
    const string W = GameRun.WEAPON;
    const string GRID = "call PlacementGrid PlacementGrid ";

    static string[] Press(float x, float y) { return GameRun.Press(x, y); }

    /// <summary>
    /// Nested command arrays are flattened by GameRun.Run, so lists from Press and Pair can be
    /// passed as they are.
    /// </summary>
    static string Run(params object[] commands)
    {
        using GameRun game = new GameRun();
        return game.Run(GameRun.Enter("play"), commands, "quit");
    }

    [Fact]
    public void PlayerPlacesIsRefusedPicksUpAndPaysTheCosts()
    {
        // A pistol can go at -4; the second goes at -2; a third moved to -2.5 overlaps it, so its
        // press is refused and UISounds' count doesn't change over two frames; one pistol is then
        // picked up and put at (0, 2), and a teleport pair follows.
        string output = Run(W + "0", "mouse -4 0 move", "call PlacementGrid/pistol GridElement IsCanBePlaced",
            "mouse -4 0 down", "mouse -4 0 up", Press(-2, 0),
            "mouse -2.5 0 move", "call PlacementGrid/pistol[2] GridElement IsCanBePlaced",
            "mouse -2.5 0 down", "call - UISounds get_count", "frames 2", "call - UISounds get_count", "mouse -2.5 0 up",
            "click Canvas/BuildingGUI_mobile/delete", "show", Press(-2, 0), Press(0, 2),
            GRID + "GetPlacedObjects", "call PlacementGrid/pistol[1] Transform get_position",
            W + "8", Press(3, 0), Press(5, 0), GRID + "GetPlacedObjects", "show");
        Assert.Contains("=> True\n", output);
        // The backreference \1 requires both sound counts to be equal.
        Assert.Matches("=> False\n=> (\\d+)\n=> \\1\n", output);
        // Splitting on the delete button's text: shows[1] runs from the first show to the second,
        // shows[2] is after it.
        string[] shows = output.Split("Canvas/BuildingGUI_mobile/delete/Text: DELETE");
        // Two pistols leave $55; the teleport pair costs 25 more and leaves $30.
        Assert.Contains("Canvas/BuildingGUI_mobile/dollars: $55", shows[1]);
        Assert.Contains("=> [PlacementGrid/pistol, PlacementGrid/pistol]\n=> (0.00, 2.00, 0.00)", shows[1]);
        Assert.Contains("=> [PlacementGrid/pistol, PlacementGrid/pistol, PlacementGrid/teleport, PlacementGrid/teleport]", shows[1]);
        Assert.Contains("Canvas/BuildingGUI_mobile/dollars: $30", shows[2]);
        Assert.Contains("button Canvas/BuildingGUI_mobile/weapons/weapon_8 (not pressable)", output);
    }

    [Fact]
    public void PairsComeWithTheirPartnerAtOneCost()
    {
        // 500 minus the Tesla and mini-laser pairs leaves 445; each part knows its partner and
        // both managers answer False.
        string output = Run("call - PlayerMoney LoadMoney 500 0", GameRun.Pair(13, -4), GameRun.Pair(34, 0), GRID + "GetPlacedObjects",
            "call PlacementGrid/tesla Tesla get_connectedLightning", "call PlacementGrid/minilaser[1] MiniLaser get_connectedLaser",
            "call - PlayerMoney GetDollars", "call - LightningManager needLightning", "call - MiniLaserManager needLaser");
        Assert.Contains("=> [PlacementGrid/tesla, PlacementGrid/tesla, PlacementGrid/minilaser, PlacementGrid/minilaser]\n" +
            "=> PlacementGrid/tesla\n=> PlacementGrid/minilaser\n=> 445\n=> False\n=> False", output);
    }

    [Fact]
    public void APairCostsOnePriceHoweverItsPartsAreDeleted()
    {
        const string DELETE = "click Canvas/BuildingGUI_mobile/delete", DOLLARS = "call - PlayerMoney GetDollars";
        object[] replaceLoneTesla = { Press(-4, 0), Press(-4, 0), DELETE };
        // Only the DOLLARS calls print "=> " lines. Traced from 50: the teleport pair leaves 25,
        // and selling both parts gives back 50. A teleport whose twin is deleted costs 25, and
        // selling it gives back 50. A lone Tesla costs 25, and re-placing it three times keeps 25.
        string output = Run("call - PlayerMoney LoadMoney 50 0", GameRun.Pair(8, 3), DOLLARS, Press(3, 0), DELETE, Press(5, 0), DELETE, DOLLARS,
            W + "8", Press(3, 0), DELETE, DOLLARS, Press(3, 0), DELETE, DOLLARS, "show",
            W + "13", Press(-4, 0), DELETE, DOLLARS, replaceLoneTesla, replaceLoneTesla, replaceLoneTesla, DOLLARS);
        // A pair; both parts sold. A teleport whose twin is deleted while it follows the pointer; sold. A lone Tesla, re-placed three times.
        Assert.Equal("25 50 25 50 25 25", string.Join(" ", output.Split('\n').Where(l => l.StartsWith("=> ")).Select(l => l.Substring(3))));
        // Once both teleports are sold, the teleport button can be pressed again.
        Assert.Contains("button Canvas/BuildingGUI_mobile/weapons/weapon_8\n", output);
    }

    [Fact]
    public void DeletingTheBlockFreesItsButtonAndCountersCountTheStandingWeapons()
    {
        // The block goes at (3, 3), the second press picks it up, and delete removes it; two
        // pistols stand, and a third is deleted while it follows.
        string output = Run(W + "11", Press(3, 3), Press(3, 3), "click Canvas/BuildingGUI_mobile/delete",
            W + "0", Press(-2, 0), Press(0, 0), "click Canvas/BuildingGUI_mobile/delete", "show");
        Assert.Contains("button Canvas/BuildingGUI_mobile/weapons/weapon_11\n", output);
        // Counters count standing weapons only: 2 pistols and no block.
        Assert.Contains("Canvas/BuildingGUI_mobile/weapons/weapon_0/counter: 2\n", output);
        Assert.Contains("Canvas/BuildingGUI_mobile/weapons/weapon_11/counter: 0\n", output);
    }

    [Fact]
    public void VariantsFollowTheirDirectionAndSpin()
    {
        // The barrel from CreateBarrelU, placed at -4 with the pointer moved down-left, gets
        // direction 1 and a 90° turn; the saw from CreateSawR spins at -180; the block and disco
        // are placed last.
        string output = Run("call - PlayerMoney LoadMoney 500 0", GRID + "CreateBarrelU", Press(-4, 0), "mouse -2 -2 move",
            "call PlacementGrid/barrel[1] BarrelHolder m_direction", "call PlacementGrid/barrel[1] Transform get_eulerAngles",
            "click Canvas/BuildingGUI_mobile/delete", GRID + "CreateSawR", Press(0, 0), "mouse 2 -2 move",
            "call PlacementGrid/saw[1] BaseWeapon m_rotationSpeed", "click Canvas/BuildingGUI_mobile/delete",
            W + "11", Press(3, 3), W + "23", Press(-3, 3), GRID + "GetPlacedObjects", "show");
        Assert.Contains("=> 1\n=> (0.00, 0.00, 90.00)\n=> -180\n=> [PlacementGrid/barrel, PlacementGrid/saw, PlacementGrid/block, PlacementGrid/disco]", output);
        // The block and disco buttons can't be pressed once their piece is placed.
        Assert.Contains("weapon_11 (not pressable)", output);
        Assert.Contains("weapon_23 (not pressable)", output);
    }

    [Fact]
    public void PremiumWeaponsShowAGoldenBackForAFreePlayerOnlyWhileStanding()
    {
        // False while the teleport follows the pointer, True once it is put down.
        string output = Run(W + "8", "mouse 3 0 move", "call PlacementGrid/teleport/goldBack GameObject get_activeSelf",
            "mouse 3 0 down", "mouse 3 0 up", "call PlacementGrid/teleport/goldBack GameObject get_activeSelf");
        Assert.Contains("=> False\n=> True\n", output);
    }

    [Fact]
    public void SelectionColoursRuneAndCollidersDoWhatGridElementSays()
    {
        // The placed block has a 1 by 1 collider. Picking it up shows the selection, which
        // SetNextWeaponColor turns yellow and ResetColor white, and putting it down hides it.
        // HighlightForRune makes IsHighlightedForRune true and IsCanBePlaced false, and
        // SetCollisionCollider widens the collider to 2 by 1.
        string output = Run(W + "11", Press(0, 0), "click Canvas/BuildingGUI_mobile/delete", "call PlacementGrid/block BoxCollider2D size",
            Press(0, 0), "call PlacementGrid/block/selection_renderer GameObject get_activeSelf",
            "call PlacementGrid/block GridElement SetNextWeaponColor", "call PlacementGrid/block/selection_renderer SpriteRenderer color",
            "call PlacementGrid/block GridElement ResetColor", "call PlacementGrid/block/selection_renderer SpriteRenderer color",
            Press(0, 0), "call PlacementGrid/block/selection_renderer GameObject get_activeSelf",
            "call PlacementGrid/block GridElement HighlightForRune", "call PlacementGrid/block GridElement IsHighlightedForRune",
            "call PlacementGrid/block GridElement IsCanBePlaced", "call PlacementGrid/block GridElement SetCollisionCollider",
            "call PlacementGrid/block BoxCollider2D size");
        Assert.Contains("=> (1.00, 1.00)\nshow selection\n=> True\n=> RGBA(1.000, 0.920, 0.016, 1.000)\n=> RGBA(1.000, 1.000, 1.000, 1.000)\n" +
            "hide selection\n=> False\n=> True\n=> False\n=> (2.00, 1.00)", output);
    }
}
