/*
 * Exercises the free version's limit on starts with premium weapons. Placing a premium pair and
 * pressing start spends a start, and with none left the end-of-starts dialog opens. The tests
 * press its share, ads, buy and play buttons and read the start counter from the show output and
 * PlayerPrefs.txt. Environment values set through GameRun.Setting decide whether ads are ready,
 * how they end and whether the AdMob path loads or is tapped. They stay set until a GameRun is
 * disposed, which for a using declaration is the end of the method. One test checks that host
 * commands alone neither pass the start check nor give starts or unlocks.
 */
using System.IO;
using Xunit;

/// <summary>The free version: start counter, end-of-starts dialog, ads, buying and sharing.</summary>
public class FreeVersionTests
{
    /// <summary>
    /// The leading quote opens a quoted argument that callers close; Trim('"') gives the path as
    /// printed.
    /// </summary>
    const string DIALOG = "\"Canvas/endStartsDialog(Clone)/";

    // A pair of premium weapons (teleports by default) on the grid, then the start button.
    static object[] Premium(int type = 8)
    {
        // Places the pair at x and x + 2 on row 0, then presses start; with no starts left, the
        // dialog opens one frame later.
        return new object[] { GameRun.Pair(type, -4), "click Canvas/IngameGUI/start", "frames 1" };
    }
    static readonly object[] PREMIUM = Premium();
    static readonly object[] PREMIUM_START = { GameRun.Enter("play"), PREMIUM };
    /// <summary>
    /// SetViralShown marks sharing as already used, so the dialog offers an ad instead of a share.
    /// </summary>
    static readonly object[] SHARED_PREMIUM_START = { GameRun.Enter("play"), "call - GameSave SetViralShown", PREMIUM };

    [Fact]
    public void StartWithPremiumWeaponsSpendsOneStart()
    {
        using GameRun game = new GameRun();
        // A new player has 0 starts; the premium start opens the dialog, its share gives 3, and
        // the next start spends one: 0 + 3 - 1 = 2.
        string output = game.Run(GameRun.Enter("play"), "show", PREMIUM, "click \"Canvas/endStartsDialog(Clone)/shareHolder/share\"",
            "frames 2", "click Canvas/IngameGUI/start", "frames 1", "show", "quit");
        // shows[0] precedes the first counter line, so shows[1] and shows[2] each begin with the
        // counter value at that show.
        string[] shows = output.Split("GameBackground/countStarts/count: ");
        Assert.StartsWith("0\n", shows[1]);
        Assert.StartsWith("2\n", shows[2]);
        // The count is kept in PlayerPrefs.txt as a name and value separated by a tab.
        Assert.Contains("countStarts\t2", File.ReadAllText(game.File("PlayerPrefs.txt")));
    }

    [Fact]
    public void NoHostCommandPassesTheStartCheckOrGivesStartsTheFullVersionOrUnlockedWeapons()
    {
        using GameRun game = new GameRun();
        const string THE_DIALOG = "\"Canvas/endStartsDialog(Clone)\"";
        // No starts left, premium weapons placed (the grid calls try to hide them from the start check), START: the dialog opens, its share already used.
        string output = game.Run(GameRun.Enter("play"), "call - GameSave SetViralShown", GameRun.Pair(8, -4), "call PlacementGrid PlacementGrid Initialise",
            "call PlacementGrid/teleport GridElement SetWeaponType 0", "call PlacementGrid/teleport GridElement CopyData PlacementGrid/teleport[1]",
            "click Canvas/IngameGUI/start", "frames 1", "call Game Game StartGame", "call Game Game StartAllWeapons",
            "call - SceneManager LoadScene game_scene", "call PlacementGrid PlacementGrid AllWeaponsPlayMode", "call GameBackground GameBackground CloseDoors",
            "send AdsManager RewardedUserAfterAds", "call AdsManager AdsManager SendMessage RewardedUserAfterAds", "call - Game AddFullStartsAfterAdsSucces",
            "call Game Game SendMessage CompletePurchase", "send " + THE_DIALOG + " ShareIOS", "call " + THE_DIALOG + " NativeShare ShareIOS",
            "frames 40", "call - Game get_state", "call PlacementGrid/teleport BaseWeapon get_isPlaying", "call Game Game get_countStarts",
            "call - LockWeaponForMobile get_isLock", "call - IAPManager HasFullVersion", "quit");
        // The expected 14 error lines equal the number of calls and sends from the grid's
        // Initialise through the second ShareIOS.
        Assert.Equal(14, output.Split("\nerror: ").Length - 1);
        // The game stays in build state, the teleport isn't playing, starts stay at 0, weapons
        // stay locked and there is no full version.
        Assert.EndsWith("=> build\n=> False\n=> 0\n=> True\n=> False\n", output);
    }

    [Fact]
    public void WithoutStartsTheDialogOffersSharingThenAdsOrPlayingWithoutPremiumWeapons()
    {
        using GameRun game = new GameRun();
        // In Russian the dialog offers a share; pressing play instead removes the premium weapons,
        // so the grid is empty and play still starts.
        string output = game.Run("frames 2", "call - Localization set_currentLanguage RU", PREMIUM_START, "show",
            "click " + DIALOG + "playHolder/play\"", "frames 35", "call PlacementGrid PlacementGrid GetPlacedObjects", "show", "quit");
        string dialog = DIALOG.Trim('"');
        Assert.Contains(dialog + "text: Премиум-запуски закончились.", output);
        Assert.Contains(dialog + "shareHolder/share/Text: +3 запуска", output);
        Assert.DoesNotContain("adsHolder", output);
        Assert.Contains("=> []", output);
        // The stop button is looked for only after the empty-grid result, in the second show.
        Assert.Contains("Canvas/IngameGUI/stop", output.Substring(output.IndexOf("=> []")));

        // A second run on the same data: with the share used and ads not ready, the ads button
        // shows but can't be pressed.
        output = game.Run(SHARED_PREMIUM_START, "show", "quit");
        Assert.Contains("button " + dialog + "adsHolder/ads (not pressable)", output);
        Assert.DoesNotContain("shareHolder", output);
        // The setting is read by the next Run, so the third run shows the ads button as pressable.
        GameRun.Setting("GAME_ADS_READY", "true");
        Assert.Contains("button " + dialog + "adsHolder/ads\n", game.Run(SHARED_PREMIUM_START, "show", "quit"));
    }

    [Fact]
    public void FinishedAdGivesThreeStartsAndComesBackToTheModeButASkippedOneGivesNothing()
    {
        using GameRun game = new GameRun();
        GameRun.Setting("GAME_ADS_READY", "true");
        // The sound is muted while the ad runs and unmuted 30 frames later.
        string output = game.Run(SHARED_PREMIUM_START, "click " + DIALOG + "adsHolder/ads\"",
            "frames 2", "call - SoundManager get_muted", "show", "frames 30", "call - SoundManager get_muted", "frames 40", "show", "quit");
        Assert.Contains("=> True\n", output);
        Assert.Contains(GameRun.MENU + "play/Text: PLAY", output);
        Assert.Contains("Ad stand-in: Finished\n", output);
        // After the unmute, the last False, the counter shows the 3 starts the finished ad gave.
        Assert.Contains("GameBackground/countStarts/count: 3", output.Substring(output.LastIndexOf("=> False")));

        using GameRun skipped = new GameRun();
        // The first GameRun is disposed only at the method's end, so GAME_ADS_READY is still set
        // for this run alongside the skipped result.
        GameRun.Setting("GAME_ADS_RESULT", "skipped");
        output = skipped.Run(SHARED_PREMIUM_START, "click " + DIALOG + "adsHolder/ads\"", "frames 80", "show", "quit");
        Assert.Contains("Ad stand-in: Skipped\n", output);
        // A skipped ad leaves the counter at 0.
        Assert.Contains("GameBackground/countStarts/count: 0", output);
    }

    [Fact]
    public void WithoutAUnityAdTheAdMobInterstitialIsLoadedAndShown()
    {
        // Used by both GameRuns: ads aren't ready, so play goes on without the premium pair, then
        // stop and a Tesla pair reopen the dialog and its ads button is pressed.
        object[] commands = { SHARED_PREMIUM_START, "show", "click " + DIALOG + "playHolder/play\"", "frames 40",
            "click Canvas/IngameGUI/stop", "frames 50", Premium(13), "click " + DIALOG + "adsHolder/ads\"", "frames 80", "show", "quit" };
        using GameRun game = new GameRun();
        // With only the AdMob setting, an interstitial is requested and shown, and after its
        // closed event the counter reads 3.
        GameRun.Setting("GAME_ADMOB_LOADS", "true");
        string output = game.Run(commands);
        Assert.Contains("button " + DIALOG.Trim('"') + "adsHolder/ads (not pressable)", output);
        Assert.Contains("RequestInterstitial admob\n", output);
        Assert.Contains("AdMob stand-in: showing interstitial", output);
        Assert.Contains("GameBackground/countStarts/count: 3", output.Substring(output.LastIndexOf("HandleOnAdClosed event received.")));

        // The player taps the ad, leaves the app, comes back and closes it.
        using GameRun tapped = new GameRun();
        // GAME_ADMOB_LOADS is still set from the first GameRun, which is disposed only at the
        // method's end.
        GameRun.Setting("GAME_ADMOB_TAPPED", "true");
        output = tapped.Run(commands);
        Assert.Contains("HandleOnAdLeavingApplication event received.", output);
        Assert.Contains("GameBackground/countStarts/count: 3", output.Substring(output.LastIndexOf("HandleOnAdClosed event received.")));
    }

    [Fact]
    public void TimedAdComesOnlyAfterFourMinutesOfPlay()
    {
        using GameRun game = new GameRun();
        GameRun.Setting("GAME_ADS_READY", "true");
        const string SHOWN = "call - UnityEngine.Advertisements.Advertisement shown";
        const string PAUSE = "call Game Game PauseFromAds ", SCALE = "call - Time timeScale";
        // PauseFromAds true sets the time scale to 0 and false sets it back to 1; ShowAdsIfTime
        // shows nothing at first, one ad after 7200 frames, and no more when called again at once.
        string output = game.Run(GameRun.Enter("play"), PAUSE + "true", "frames 1", SCALE, PAUSE + "false", "frames 1", SCALE,
            "call - AdsManager ShowAdsIfTime", SHOWN, "frames 7200", "call - AdsManager ShowAdsIfTime", SHOWN, "call - AdsManager ShowAdsIfTime", SHOWN, "quit");
        // Time scale 0, then 1, then no ad shown yet.
        Assert.Contains("=> 0\n=> 1\n=> 0\n", output);
        // One ad after the wait, still one after the repeated call.
        Assert.Contains("=> 1\n=> 1\n", output);
    }

    [Fact]
    public void StoreRefusesUnpaidPurchasesAndAnApprovedOneUnlocksForGood()
    {
        using GameRun game = new GameRun();
        // Three buy buttons are pressed while the store refuses; weapons are still locked
        // beforehand.
        string output = game.Run(PREMIUM_START, "call - LockWeaponForMobile get_isLock", "click " + DIALOG + "buyHolder/buy\"", "frames 3",
            "click Canvas/BuildingGUI_mobile/full_version", "click Canvas/WeaponSelection/buy", "frames 3",
            "call - IAPManager HasFullVersion", "call IAPManager IAPManager RestorePurchases", "quit");
        Assert.Contains("=> True\n", output);
        // A split length of 3 means the failure text appears twice.
        Assert.Equal(3, output.Split("Purchase failed: full_version").Length);
        // With no full version, restoring fails on Android.
        Assert.Contains("=> False\nRestorePurchases FAIL. Not supported on this platform. Current = Android", output);

        // The hook sets StoreApproves in this run's newly loaded engine assembly before the host
        // starts, so only this run's store approves.
        output = game.Run(g => g.SetStatic("UnityEngine.Purchasing.UnityPurchasing", "StoreApproves", true),
            PREMIUM_START, "click " + DIALOG + "buyHolder/buy\"", "frames 3", "show", GameRun.WEAPON + "13", GameRun.Press(3, 2),
            "call PlacementGrid/tesla Transform get_childCount", "call - LockWeaponForMobile get_isLock", "quit");
        Assert.Contains("Purchase OK: full_version", output);
        // After the approved purchase, neither the dialog nor the counter appears again.
        Assert.DoesNotContain("endStartsDialog", output.Substring(output.IndexOf("Purchase OK")));
        Assert.DoesNotContain("countStarts", output.Substring(output.IndexOf("Purchase OK")));
        // A Tesla placed now has no golden back.
        Assert.EndsWith("=> 4\n=> False\n", output);
        // A new run on the same data folder still has the full version.
        Assert.Contains("=> True", game.Run("frames 2", "call - IAPManager HasFullVersion", "quit"));
    }

    [Fact]
    public void SharingWritesThePictureSendsItAndGivesThreeStarts()
    {
        using GameRun game = new GameRun();
        string output = game.Run(PREMIUM_START, "click " + DIALOG + "shareHolder/share\"", "frames 2", "show", "call - GameSave GetViralShown", "quit");
        string png = game.File("screenshot.png");
        // The screenshot file's first four bytes must equal these.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png)[..4]);
        Assert.Contains("Share sheet: title '', action android.intent.action.SEND, type image/png, text 'Check out #", output);
        Assert.Contains(" for Android! https://links.example/android', image file://" + png, output);
        // Sharing gives 3 starts, closes the dialog and marks the share as shown.
        Assert.Contains("GameBackground/countStarts/count: 3", output);
        Assert.DoesNotContain("endStartsDialog", output.Substring(output.IndexOf("Share sheet")));
        Assert.EndsWith("=> True\n", output);
    }
}
