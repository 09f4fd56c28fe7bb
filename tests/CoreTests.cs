using System;
using System.IO;
using Xunit;

/// <summary>The rules that every job rests on: the save file and the localization.</summary>
public class CoreTests : IDisposable
{
    readonly string m_data = Path.Combine(Path.GetTempPath(), "game-core-" + Guid.NewGuid().ToString("N"));

    public CoreTests() { Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_data); }

    public void Dispose() { if (Directory.Exists(m_data)) Directory.Delete(m_data, true); }

    [Fact]
    public void SavedGameComesBackFromLoad()
    {
        GameSave.Load();
        Assert.Equal(75, PlayerMoney.GetDollars());
        PlayerMoney.LoadMoney(60, 5);
        GameSave.gameData.m_upgrades[3] = 2;
        GameSave.gameData.m_objects.Add(new ObjectType { type = 10, pos = new SerializableVector3(1, 2, 0), rotationSpeed = -180f });
        GameSave.Save();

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
    }

    [Fact]
    public void TextsComeInEachLanguageAndUnknownKeysSaySo()
    {
        Assert.Equal("Play", Localization.GetText("play", Language.EN));
        Assert.Equal("Играть", Localization.GetText("play", Language.RU));
        Assert.Equal("Грати", Localization.GetText("play", Language.UA));
        Assert.Equal("<text: no_such_key not found>", Localization.GetText("no_such_key", Language.EN));
    }
}
