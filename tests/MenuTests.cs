/*
 * Drives the splash, the main menu and their side effects through a captured Game run. The tests
 * check the lines the screen lists, what the run writes, PlayerPrefs values and the active scene
 * index. Each test builds its own Game and disposes it, which puts the console back. Values seeded
 * into PlayerPrefs are set before ToMenu or StartMode loads the scene that reads them. The splash
 * offers Start only after about six seconds, so ToMenu's 6.1 s wait is what carries a test into
 * the menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashFadesInShowsLoadingThenStartOpensTheMenuWithAnInterstitial()
    {
        using var game = new Game();
        // At 2.75 s the overlay is mid-fade, and its line carries an alpha after the 26-character
        // prefix "image Overlay: none alpha ", which Substring(26) cuts off before parsing.
        game.Run("wait 2.75");
        var fading = game.Screen().Single(l => l.StartsWith("image Overlay: none alpha "));
        Assert.InRange(float.Parse(fading.Substring(26)), 0.1f, 0.9f);
        // By 3.25 s the fade has finished: the overlay line has no alpha, the loading image is up
        // and Start is not yet offered.
        game.Run("wait 0.5");
        var screen = game.Screen();
        Assert.Contains("image Overlay: none", screen);
        Assert.Contains("image Loading: loading", screen);
        Assert.DoesNotContain("button Start", screen);
        // By 6.05 s loading is over and Start replaces it, which is why ToMenu waits 6.1 s.
        game.Run("wait 2.8");
        screen = game.Screen();
        Assert.Contains("button Start", screen);
        Assert.DoesNotContain("image Loading: loading", screen);

        // Start shows an interstitial before the menu scene, build index 1, opens on its home
        // panel.
        var output = game.Run("click Start");
        Assert.Contains("interstitial: AdMob ca-app-pub-3940256099942544/1033173712", output);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("button Play", game.Screen());
    }

    [Fact]
    public void ALineThePlayerCannotReadIsAnsweredAndTheRunGoesOn()
    {
        using var game = new Game();
        // Each unreadable or unknown line gets one answer line, in order, and the wait after them
        // still runs, so a bad line does not stop the commands that follow it.
        Assert.Equal("cannot read: wait x\ncannot read: swipe 1 2\ncannot read: key Enter\nunknown command: jump\n", game.Run("wait x", "swipe 1 2", "key Enter", "jump"));
        game.Run("wait 6.1");
        Assert.Contains("button Start", game.Screen());
    }

    [Fact]
    public void StartKeepsTheScreenAwakeAndSendsTheNotification()
    {
        using var game = new Game();
        // One 0.02 s step is enough for the start code to set the sleep timeout and send the
        // notification call.
        var output = game.Run("wait 0.02");
        Assert.Equal(SleepTimeout.NeverSleep, UnityEngine.Screen.sleepTimeout);
        Assert.Contains("android: com.myawesomenotifications.AlarmReceiver.setNotification(Slicer, Your fruit is waiting. Come back and slice!)", output);
    }

    [Fact]
    public void MenuPanelsOpenAndCloseByButtonsAndEscape()
    {
        using var game = new Game();
        game.ToMenu();
        var menu = Object.FindObjectsOfType<UI_MainMenuScript>()[0];
        GameObject[] panels = { menu.homePanel, menu.menuPanel, menu.levelSelectionPanel, menu.infoPanel, menu.instructionsPanel, menu.leaderboardPanel, menu.exitPanel };
        // Runs one command, then requires exactly the listed panels to be active and every other
        // one of the seven to be inactive.
        void Expect(string command, params GameObject[] open)
        {
            game.Run(command);
            Assert.Equal(panels.Select(p => open.Contains(p)), panels.Select(p => p.activeSelf));
        }
        Expect("click Menu", menu.menuPanel);
        Expect("click Info", menu.infoPanel);
        Expect("click Back", menu.menuPanel);
        Expect("click Instructions", menu.instructionsPanel);
        // Escape from a menu subpanel returns to the menu panel, and the leaderboard opens on top
        // of the menu rather than replacing it.
        Expect("key Escape", menu.menuPanel);
        Expect("click Leaderboard", menu.menuPanel, menu.leaderboardPanel);
        Expect("key Escape", menu.menuPanel);
        Expect("click Home", menu.homePanel);
        Expect("click Play", menu.levelSelectionPanel);
        // Escape from level selection goes home; after that, Escape on the home panel toggles the
        // exit panel open and then closed again.
        Expect("key Escape", menu.homePanel);
        Expect("key Escape", menu.homePanel, menu.exitPanel);
        Expect("key Escape", menu.homePanel);
        Expect("click Exit", menu.homePanel, menu.exitPanel);
        Expect("click No", menu.homePanel);
        Assert.False(game.Player.Ended);

        // Only Yes ends the run, releasing the loaded interstitial on the way out; No earlier left
        // it running.
        var output = game.Run("click Exit", "click Yes");
        Assert.Contains("interstitial released: AdMob", output);
        Assert.True(game.Player.Ended);
    }

    [Fact]
    public void RecordsShowSlotOneAndLeaderboardsListTenRanksPerMode()
    {
        using var game = new Game();
        string[] modes = { "Classic", "TimeAttack", "Arcade", "OneCut", "Pipeline" };
        // Seeds all ten slots of every board with scores of 110 − rank, so slot 1 holds 109 and
        // slot 10 holds 100. OneCut gets a float board of 12.5 − rank, 11.5 down to 2.5. The names
        // are built like Cla1 or One1.
        for (int rank = 1; rank <= 10; rank++)
        {
            foreach (var mode in modes.Where(m => m != "OneCut"))
            {
                PlayerPrefs.SetInt(rank + "HScore" + mode, 110 - rank);
                PlayerPrefs.SetString(rank + "HScoreName" + mode, mode.Substring(0, 3) + rank);
            }
            PlayerPrefs.SetFloat(rank + "HScoreOneCut", 12.5f - rank);
            PlayerPrefs.SetString(rank + "HScoreNameOneCut", "One" + rank);
        }
        game.ToMenu();
        game.Run("click Play");
        // Each level-selection record reads slot 1 of a board: the FollowLine label reads the
        // Pipeline keys and the CutCorrect label reads the OneCut keys.
        Assert.Equal("RECORD: 109", game.Text("ClassicRecord"));
        Assert.Equal("RECORD: 109", game.Text("FollowLineRecord"));
        Assert.Equal("RECORD: 11.5", game.Text("CutCorrectRecord"));

        game.Run("click Home", "click Menu", "click Leaderboard");
        var classic = game.Text("ClassicScores");
        // A board's text is a title, an empty entry and then one "rank. name ---------- score"
        // entry per slot, all joined by " | " and ending with a separator.
        Assert.StartsWith("Classic High Scores |  | 1. Cla1  ----------  109 | 2. Cla2  ----------  108", classic);
        Assert.EndsWith("10. Cla10  ----------  100 | ", classic);
        string[] lists = { "ClassicScores", "TimeAttackScores", "ArcadeScores", "CutCorrectScores", "FollowLineScores" };
        // Each tab shows only its own list, in the order of lists; tab 4 is the CutCorrect board,
        // which prints its float scores as 11.5, 10.5 and so on.
        for (int tab = 1; tab <= 5; tab++)
        {
            game.Run("click Tab" + tab);
            var shown = lists.Where(l => game.Text(l) != null).ToArray();
            Assert.Equal(new[] { lists[tab - 1] }, shown);
            if (tab == 4) Assert.Contains("| 1. One1  ----------  11.5 | 2. One2  ----------  10.5 |", game.Text("CutCorrectScores"));
        }
        Assert.Contains("Follow Line High Scores |  | 1. Pip1  ----------  109", game.Text("FollowLineScores"));
    }

    [Fact]
    public void SoundAndMusicSwitchesAreStoredShownAndKeptAcrossScenes()
    {
        using var game = new Game();
        game.ToMenu();
        // With sound on, each button click writes a click sound.
        Assert.Contains("sound: click", game.Run("click Menu", "click Home"));
        // Turning sound off stores 0 under SoundSettings, swaps the button sprite and silences
        // later clicks.
        game.Run("click Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundSettings"));
        Assert.Contains("button Sound: sound_off", game.Screen());
        Assert.DoesNotContain("sound:", game.Run("click Menu", "click Home"));
        // Music toggles the same way under MusicSettings and returns to 1 on the second click.
        game.Run("click Music");
        Assert.Equal(0, PlayerPrefs.GetInt("MusicSettings"));
        Assert.Contains("button Music: music_off", game.Screen());
        game.Run("click Music");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicSettings"));
        Assert.Contains("button Music: music_on", game.Screen());

        // The game scene's pause panel reads the stored settings, so its buttons match the menu's.
        // Its clicks stay silent until sound is turned back on there, which also stores 1 again.
        var output = game.Run("click Play", "click Classic", "wait 5", "click Pause");
        Assert.DoesNotContain("sound:", output);
        var screen = game.Screen();
        Assert.Contains("button Sound: sound_off", screen);
        Assert.Contains("button Music: music_on", screen);
        game.Run("click Sound");
        Assert.Contains("sound: click", game.Run("click Resume"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundSettings"));
    }

    [Fact]
    public void RateMoreAppsShareAndPrivacyPolicyOpenTheirTargets()
    {
        using var game = new Game();
        game.ToMenu();
        // Each link button writes the address it opens; Share builds and starts a send intent
        // whose text is the store page.
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.example.slicer", game.Run("click Rate"));
        Assert.Contains("url: https://play.google.com/store/apps/developer?id=Example+Games", game.Run("click MoreApps"));
        Assert.Contains("url: https://example.com/slicer/privacy-policy", game.Run("click PrivacyPolicy"));
        var share = game.Run("click Share");
        Assert.Contains("android: android.content.Intent.setAction(android.content.Intent.ACTION_SEND)", share);
        Assert.Contains("android: android.content.Intent.setType(text/plain)", share);
        Assert.Contains("android: android.content.Intent.putExtra(android.content.Intent.EXTRA_SUBJECT, Slicer)", share);
        Assert.Contains("android: android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.example.slicer)", share);
        Assert.Contains("android: com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", share);

        // Switching the store changes all three targets. The newline after the Rate address shows
        // it carries no extra query, while MoreApps adds showAll=1.
        RateMe.instance.Store = RateMe.SelectStore.Amazon_Store;
        Assert.Contains("url: http://www.amazon.com/gp/mas/dl/android?p=com.example.slicer\n", game.Run("click Rate"));
        Assert.Contains("url: http://www.amazon.com/gp/mas/dl/android?p=com.example.slicer&showAll=1", game.Run("click MoreApps"));
        Assert.Contains("EXTRA_TEXT, http://www.amazon.com/gp/mas/dl/android?p=com.example.slicer)", game.Run("click Share"));
    }

    [Fact]
    public void EveryThirdRestartShowsAnInterstitialAndAppLovinStandsInForAdMob()
    {
        using var game = new Game();
        // Restarts are counted in RestartCounter across scene reloads, and the first two show
        // nothing.
        game.StartMode("Arcade");
        Assert.DoesNotContain("interstitial:", game.Run("click Pause", "click Restart", "click Pause", "click Restart"));
        Assert.Equal(2, PlayerPrefs.GetInt("RestartCounter"));
        // The third restart shows and releases an interstitial, resets the counter to 0 and
        // reloads the Arcade scene, build index 4.
        var third = game.Run("click Pause", "click Restart");
        Assert.Contains("interstitial: AdMob", third);
        Assert.Contains("interstitial released: AdMob", third);
        Assert.Equal(0, PlayerPrefs.GetInt("RestartCounter"));
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);

        // With the interstitials destroyed, the next cycle of three restarts shows none, and the
        // cycle after that shows the other network's interstitial.
        AdvertisementsManager.instance.DestroyInterstitials();
        Assert.DoesNotContain("interstitial:", game.Run("click Pause", "click Restart", "click Pause", "click Restart", "click Pause", "click Restart"));
        Assert.Contains("interstitial: AppLovin 2", game.Run("click Pause", "click Restart", "click Pause", "click Restart", "click Pause", "click Restart"));
    }

    [Fact]
    public void EachScreenshotKeyPressWritesTheNextNumberedPng()
    {
        // Screenshots are written to the current directory, so the test points it at a fresh
        // temporary folder. It restores the old directory in finally because the current directory
        // belongs to the whole process.
        var folder = Directory.CreateTempSubdirectory().FullName;
        var saved = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(folder);
        try
        {
            using var game = new Game();
            game.ToMenu();
            // Each press of S takes the next number, so the second press writes 2.png while 1.png
            // stays.
            Assert.Contains("screenshot: 1.png", game.Run("key S"));
            Assert.Contains("screenshot: 2.png", game.Run("key S"));
            var png = File.ReadAllBytes(Path.Combine(folder, "2.png"));
            // The second file's first four bytes are checked against the expected image header, so
            // real image data was written.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
            Assert.True(File.Exists(Path.Combine(folder, "1.png")));
        }
        finally { Directory.SetCurrentDirectory(saved); }
    }
}
