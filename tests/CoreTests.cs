/*
 * Checks that a saved game comes back intact after its in-memory state is wiped and reloaded, and
 * that texts come in each language with a placeholder for unknown keys. The constructor points
 * GAME_DATA_PATH at a temporary folder unique to this test instance, and Dispose deletes it, so
 * each test starts with no save and leaves none behind.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The rules that every mode rests on: the save file and the localization.</summary>
public class CoreTests : IDisposable
{
    readonly string m_data = Path.Combine(Path.GetTempPath(), "game-core-" + Guid.NewGuid().ToString("N"));

    public CoreTests() { Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_data); }

    public void Dispose() { if (Directory.Exists(m_data)) Directory.Delete(m_data, true); }

    [Fact]
    public void SavedGameComesBackFromLoad()
    {
        // With no save in the fresh folder, loading gives a new game's state, which the test
        // expects to start at 75 dollars.
        GameSave.Load();
        Assert.Equal(75, PlayerMoney.GetDollars());
        PlayerMoney.LoadMoney(60, 5);
        GameSave.gameData.m_upgrades[3] = 2;
        GameSave.gameData.m_objects.Add(new ObjectType { type = 10, pos = new SerializableVector3(1, 2, 0), rotationSpeed = -180f });
        GameSave.SetOpenSkins(new System.Collections.Generic.List<int> { 0, 2 });
        GameSave.SetOpenHats(new System.Collections.Generic.List<int> { 1 });
        GameSave.SetCurrentSkin(2);
        GameSave.SetCurrentHat(1);
        GameSave.IncFatalityCounter(5);
        GameSave.OpenStoryWeapon(12);
        int version = GameSave.gameData.m_version;
        GameSave.Save();
        // Each Save raises m_version by one, and that raised number is what Load must bring back
        // below.
        Assert.Equal(version + 1, GameSave.gameData.m_version);

        // Wiping memory first makes every following assertion come from the file rather than from
        // leftover state.
        GameSave.gameData = new GameData();
        PlayerMoney.ResetMoney();
        GameSave.Load();

        Assert.Equal(60, PlayerMoney.GetDollars());
        Assert.Equal(5, PlayerMoney.GetEuros());
        Assert.Equal(2, GameSave.gameData.m_upgrades[3]);
        ObjectType saved = Assert.Single(GameSave.gameData.m_objects);
        Assert.Equal(10, saved.type);
        Assert.Equal(2f, saved.pos.y);
        Assert.Equal(-180f, saved.rotationSpeed);
        Assert.Equal(new[] { 0, 2 }, GameSave.GetOpenSkins());
        Assert.Equal(new[] { 1 }, GameSave.GetOpenHats());
        Assert.Equal(2, GameSave.GetCurrentSkin());
        Assert.Equal(1, GameSave.GetCurrentHat());
        // IncFatalityCounter was called once for index 5, so the stored count is 1.
        Assert.Equal(1, GameSave.GetFatalityCounter(5));
        Assert.True(GameSave.gameData.m_openedWeaponsStory[12]);
        Assert.Equal(version + 1, GameSave.gameData.m_version);
        // The save is one file with exactly this name, and nothing else is written to the folder.
        Assert.Equal(new[] { "gameSave0182.gd" }, Array.ConvertAll(Directory.GetFiles(m_data), Path.GetFileName));
    }

    [Fact]
    public void TextsComeInEachLanguageAndUnknownKeysSaySo()
    {
        Assert.Equal("Play", Localization.GetText("play", Language.EN));
        Assert.Equal("Играть", Localization.GetText("play", Language.RU));
        Assert.Equal("Грати", Localization.GetText("play", Language.UA));
        // An unknown key yields a placeholder naming the key instead of failing.
        Assert.Equal("<text: no_such_key not found>", Localization.GetText("no_such_key", Language.EN));
    }
}
