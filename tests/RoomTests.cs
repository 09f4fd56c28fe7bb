/*
 * Saves rooms from a placed layout and checks the room list, loading, cost, used weapons and
 * upgrades, workshop sharing and subscribing, and deletion. Everything runs through GameRun
 * scripts whose printed results are matched in order. Room files are named through game.File, and
 * the extension follows the kind of room: .room, .subroom, .droom or .dsubroom.
 */
using System.IO;
using Xunit;

/// <summary>Rooms: saved, listed, loaded, priced, deleted, shared to and taken from the workshop.</summary>
public class RoomTests
{
    /// <summary>
    /// Places on the y = 0 row, so a saw at x 0 sits at the origin.
    /// </summary>
    static object[] Place(int type, float x) { return GameRun.Place(type, x, 0); }

    [Fact]
    public void RoomIsSavedListedLoadedPricedSharedSubscribedAndDeleted()
    {
        using GameRun game = new GameRun();
        string room = game.File("lab.room");
        // Types 0, 1 and 10 give a pistol, a shotgun and a saw. After the room is saved as lab and
        // the grid is cleared silently, LoadRoom brings all three back.
        string output = game.Run(GameRun.Enter("play"), Place(0, -4), Place(1, -2), Place(10, 0),
            "call - GameSave SaveRoom lab PlacementGrid", "call PlacementGrid PlacementGrid DoCLearAllSilent", "call - GameSave GetRoomsList",
            "call - GameSave LoadRoom " + room, "call PlacementGrid PlacementGrid GetPlacedObjects", "call PlacementGrid/saw Transform get_position",
            "call PlacementGrid/saw BaseWeapon m_rotationSpeed", "call - PlayerMoney GetDollars",
            "call - GameSave GetRoomCost " + room, "call - GameSave GetUsedWeapons " + room, "call - GameSave GetUsedUpgrades " + room,
            "call - GameSave ShareRoom lab " + room + " \"my lab\"", "call - GameSave SaveSubscribedRoom @workshop/lab.json",
            "call - GameSave GetWorkshopRoomsList", "call - GameSave DeleteRoom " + room + " " + game.File("lab.png"), "call - GameSave GetRoomsList", "quit");
        // Used weapons holds one flag per type, so indexes 0, 1 and 10 read True to match the
        // three placed types.
        Assert.Contains("=> [" + room + "]\n=> [PlacementGrid/pistol, PlacementGrid/shotgun, PlacementGrid/saw]\n=> (0.00, 0.00, 0.00)\n=> 180\n=> 5\n=> 35\n" +
            "=> [True, True, False, False, False, False, False, False, False, False, True, False,", output);
        Assert.Contains("=> [0, 0, 0,", output);
        // Subscribing to the workshop file puts lab.subroom in the workshop list, and after
        // DeleteRoom the room list is empty.
        Assert.Contains("Workshop stand-in: saved 'lab' (my lab)\n=> [" + game.File("lab.subroom") + "]\n=> []\n", output);
        Assert.False(File.Exists(room));
    }

    [Fact]
    public void LoadingARoomChargesEachPairOnce()
    {
        using GameRun game = new GameRun();
        // Money is reset to 500 before loading, so only the load is charged: 25 + 25 + 30 = 80,
        // which leaves 420.
        string output = game.Run(GameRun.Enter("play"), "call - PlayerMoney LoadMoney 500 0", GameRun.Pair(8, -6), GameRun.Pair(13, -2), GameRun.Pair(34, 2),
            "call - GameSave SaveRoom pairs PlacementGrid", "call PlacementGrid PlacementGrid DoCLearAllSilent", "call - PlayerMoney LoadMoney 500 0",
            "call - GameSave LoadRoom " + game.File("pairs.room"), "call PlacementGrid PlacementGrid GetPlacedObjects", "call - PlayerMoney GetDollars", "quit");
        // Teleport 25, Tesla 25 and mini laser 30: the second of each pair comes free.
        Assert.Contains("PlacementGrid/minilaser, PlacementGrid/minilaser]\n=> 420\n", output);
    }

    [Fact]
    public void WorkshopRoomWithoutANameAndDesertRoomsKeepTheirOwnKinds()
    {
        using GameRun game = new GameRun();
        // A 17000 record saved first lets the next run enter desert.
        game.Run("frames 2", "call - GameSave UpdateLabStoryDamageRecord 17000", "call - GameSave Save", "quit");
        // A workshop room with an empty name and the sand flag set.
        File.WriteAllText(game.File("anon.json"), "{\"m_roomName\":\"\",\"m_isSandMode\":true,\"m_objects\":[],\"m_weaponsLevels\":[]}");
        string output = game.Run(GameRun.Enter("desert"), Place(0, 0), "call - GameSave SaveRoom dunes PlacementGrid",
            "call - GameSave SaveSubscribedRoom @anon.json", "call - GameSave GetRoomsList", "call - GameSave GetWorkshopRoomsList", "quit");
        // The desert save becomes dunes.droom and the nameless sand room becomes no_name.dsubroom.
        Assert.Contains("=> [" + game.File("dunes.droom") + "]\n=> [" + game.File("no_name.dsubroom") + "]\n", output);
    }
}
