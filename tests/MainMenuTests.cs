using System.IO;
using Xunit;

public class MainMenuTests
{
    const string BUTTONS = "Canvas/doors_holder/doors_mobile/doorLeft/mainMenuButtons/";

    [Fact]
    public void NewPlayerSeesTheMainMenu()
    {
        using GameRun game = new GameRun();
        string output = game.Run("frames 3", "show", "quit");

        Assert.Contains(BUTTONS + "play/Text: PLAY", output);
        Assert.Contains(BUTTONS + "option/Text: OPTIONS", output);
        Assert.Contains(BUTTONS + "exit/Text: EXIT", output);
        Assert.Contains(BUTTONS + "sandbox/Text: SANDBOX", output);
        Assert.Contains(BUTTONS + "desert/Text: DESERT", output);
        Assert.Contains(BUTTONS + "play/progress_txt: 0/120", output);
        Assert.Contains(BUTTONS + "sandbox/progress_txt: 0/16100", output);
        Assert.Contains(BUTTONS + "desert/progress_txt: 0/16100", output);
        Assert.Contains("button " + BUTTONS + "sandbox (not pressable)", output);
        Assert.Contains("button " + BUTTONS + "desert (not pressable)", output);
        Assert.Contains("Canvas/version: 1.2.1", output);
        Assert.True(File.Exists(game.File("gameSave0182.gd")));
    }
}
