/*
 * Checks the main menu from a fresh data folder: labels, locked modes and the save file, option
 * sliders and language, progress reset, side panels, the cartoon and exit. Tests read the show
 * dump and "=> " results. Some run the same GameRun twice to see what a second start reads back
 * from the data folder, such as the chosen language or the reset save.
 */
using System.IO;
using Xunit;

public class MainMenuTests
{
    const string DOORS = "Canvas/doors_holder/doors_mobile/";
    const string BUTTONS = DOORS + "doorLeft/mainMenuButtons/";
    const string OPTIONS = DOORS + "doorRight/options/";

    [Fact]
    public void NewPlayerSeesTheMainMenu()
    {
        using GameRun game = new GameRun();
        // Three frames let the menu come up before the show.
        string output = game.Run("frames 3", "show", "quit");

        Assert.Contains(BUTTONS + "play/Text: PLAY", output);
        Assert.Contains(BUTTONS + "option/Text: OPTIONS", output);
        Assert.Contains(BUTTONS + "exit/Text: EXIT", output);
        Assert.Contains(BUTTONS + "sandbox/Text: SANDBOX", output);
        Assert.Contains(BUTTONS + "desert/Text: DESERT", output);
        // Each mode's progress reads 0 of its goal; sandbox and desert can't be pressed before the
        // goal is reached.
        Assert.Contains(BUTTONS + "play/progress_txt: 0/120", output);
        Assert.Contains(BUTTONS + "sandbox/progress_txt: 0/16100", output);
        Assert.Contains(BUTTONS + "desert/progress_txt: 0/16100", output);
        Assert.Contains("button " + BUTTONS + "sandbox (not pressable)", output);
        Assert.Contains("button " + BUTTONS + "desert (not pressable)", output);
        Assert.Contains("Canvas/version: 1.2.1", output);
        // Starting the game writes the save file into the data folder.
        Assert.True(File.Exists(game.File("gameSave0182.gd")));
    }

    [Fact]
    public void OptionsOpenCloseAndSlidersSetTheVolumes()
    {
        using GameRun game = new GameRun();
        // 0.56234133 is 10^(-5/20), the linear value of -5 dB. 0.5 gives 20·log10(0.5) = -6.0206
        // dB and 0.1 gives -20 dB. After options close, setting music to 0.1 leaves it at -5, and
        // the animator saw show then hide.
        string output = game.Run("frames 3", "click " + BUTTONS + "option",
            "call " + OPTIONS + "music Slider get_value",
            "call " + OPTIONS + "allSound Slider set_value 0.5",
            "call " + OPTIONS + "effects Slider set_value 0.1",
            "call - SoundManager get_mainVolume", "call - SoundManager get_sfxVolume",
            "click " + BUTTONS + "option", "call " + OPTIONS + "music Slider set_value 0.1",
            "call - SoundManager get_musicVolume", "call " + OPTIONS.TrimEnd('/') + " Animator Triggered");

        // The music slider shows the -5 dB default; the sliders set decibels; a closed panel ignores them.
        Assert.Contains("=> 0.56234133\n=> -6.0206003\n=> -20\n=> -5\n=> [show, hide]", output);
    }

    [Fact]
    public void ChosenLanguageChangesTheMenuAndComesBackNextStart()
    {
        using GameRun game = new GameRun();
        // Dropdown value 1 selects Russian.
        string output = game.Run("frames 3", "call " + OPTIONS + "lang_android Dropdown set_value 1", "show", "quit");
        Assert.Contains(BUTTONS + "play/Text: ИГРАТЬ", output);
        Assert.Contains(OPTIONS + "t_language: ЯЗЫК", output);

        // A second run on the same data folder reads the saved choice.
        output = game.Run("frames 3", "show", "quit");
        Assert.Contains(BUTTONS + "exit/Text: ВЫХОД", output);

        // With nothing saved, the system's language.
        using GameRun russian = new GameRun();
        // A new GameRun has its own empty data folder, so the language comes from
        // GAME_SYSTEM_LANGUAGE.
        GameRun.Setting("GAME_SYSTEM_LANGUAGE", "Russian");
        Assert.Contains(BUTTONS + "play/Text: ИГРАТЬ", russian.Run("frames 3", "show", "quit"));
    }

    [Fact]
    public void ResetProgressAsksFirstThenClearsTheStory()
    {
        using GameRun game = new GameRun();
        // Damage 900 and money are saved, then the reset question is answered no, asked again and
        // answered yes.
        string output = game.Run("frames 3", "call - GameSave UpdateLabStoryDamageRecord 900", "call - PlayerMoney LoadMoney 5 7",
            "call - GameSave Save", "click " + BUTTONS + "clear_progress1", "click " + DOORS + "confirm_reset_progress/no",
            "show", "click " + BUTTONS + "clear_progress1", "show", "click " + DOORS + "confirm_reset_progress/yes", "show", "quit");
        // Splitting on the pressable play button line puts each of the three shows in shows[1] to
        // shows[3].
        string[] shows = output.Split("button " + BUTTONS + "play\n");
        Assert.DoesNotContain("confirm_reset_progress/Text", shows[1]);
        Assert.Contains(DOORS + "confirm_reset_progress/Text: RESET THE STORY PROGRESS?", shows[2]);
        Assert.DoesNotContain("confirm_reset_progress/Text", shows[3]);
        Assert.Contains(BUTTONS + "sandbox/progress_txt: 0/16100", shows[3]);

        // The next run reads the reset save: damage 0, dollars 75 rather than the 5 loaded, and
        // euros 0.
        output = game.Run("frames 2", "call - GameSave GetDamageRecord", "call - PlayerMoney GetDollars", "call - PlayerMoney GetEuros", "quit");
        Assert.Contains("=> 0\n=> 75\n=> 0", output);
    }

    [Fact]
    public void AuthorsControllerAndHelpPanelsShowAndHide()
    {
        using GameRun game = new GameRun();
        // Opening authors from options closes options, and pressing options again closes authors;
        // controller and sandbox help open, then back and a click on the help text close them.
        string output = game.Run("frames 3", "click " + BUTTONS + "option", "click " + DOORS + "doorRight/authors/Button",
            "call Canvas MainMenuGUI get_isOptionShow", "call Canvas MainMenuGUI get_isAuthorShow",
            "click " + BUTTONS + "option", "call Canvas MainMenuGUI get_isAuthorShow",
            "click " + BUTTONS + "controller", "click " + BUTTONS + "sandbox_help", "show",
            "click Canvas/ControllerOptions/back", "click " + BUTTONS + "sandbox_help_text", "show");
        // isOptionShow False and isAuthorShow True, then isAuthorShow False after options reopen.
        Assert.Contains("=> False\n=> True\n=> False", output);
        // shows[0] holds the first show and shows[1] the second, each ending at the version line.
        string[] shows = output.Split("Canvas/version: 1.2.1");
        Assert.Contains("Canvas/ControllerOptions/back/Text: BACK", shows[0]);
        Assert.Contains(BUTTONS + "sandbox_help_text: REACH 16100 DAMAGE", shows[0]);
        Assert.DoesNotContain("ControllerOptions", shows[1]);
        Assert.DoesNotContain("sandbox_help_text", shows[1]);
    }

    [Fact]
    public void CartoonLoadsIntoItsHolderAndIsUnloadedWithTheMenu()
    {
        using GameRun game = new GameRun();
        // The cartoon is made under cartoon_holder, and ReturnToGame fires the doors' open
        // trigger; Resources' unload count goes from 1 to 2 once play is clicked.
        string output = game.Run("frames 3", "call Canvas MainMenuGUI CreateCartoon", "call Canvas MainMenuGUI ReturnToGame",
            "call " + DOORS.TrimEnd('/') + " Animator Triggered", "call - UnityEngine.Resources get_Unloaded",
            "click " + BUTTONS + "play", "frames 10", "call - UnityEngine.Resources get_Unloaded");
        // The localization table was unloaded once already; leaving the menu unloads the cartoon's texture.
        Assert.Contains("=> Canvas/cartoon_holder/CARTOON_mobile(Clone)\n=> [open]\n=> 1\n", output);
        Assert.EndsWith("=> 2\n", output);
    }

    [Fact]
    public void ExitQuitsAndWritesThePlayerPrefs()
    {
        using GameRun game = new GameRun();
        // Dropdown value 2 is saved; exit ends the run before the show prints, and PlayerPrefs.txt
        // holds the value.
        string output = game.Run("frames 3", "call " + OPTIONS + "lang_android Dropdown set_value 2", "click " + BUTTONS + "exit", "show");
        Assert.DoesNotContain("Canvas/version", output);
        Assert.Contains("LANGUAGE_SAVE_NAME\t2", File.ReadAllText(game.File("PlayerPrefs.txt")));
    }
}
