/*
 * Plays the score modes, Classic, TimeAttack and Arcade. The tests check the countdown, slicing,
 * combos, lives, special objects, the name board, pause panels and time scale. Quiet starts a mode
 * and disables the first Generator after the countdown, so a test throws its own objects with
 * Game.Throw and cuts them with Game.Slice. The other tests let the generator run. Scores are read
 * from labels and compared with values derived from object names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests
{
    // Starts a mode and lets the countdown end with the generator held back, so only the objects
    // a test throws are in play.
    static Game Quiet(string mode)
    {
        var game = new Game();
        game.StartMode(mode);
        // 3.1 s covers the 3, 2, 1 countdown and GO.
        game.Run("wait 3.1");
        Object.FindObjectsOfType<Generator>()[0].enabled = false;
        return game;
    }

    [Fact]
    public void ClassicCountsDownScoresSlicesLosesLivesAndEntersTheName()
    {
        using var game = new Game();
        game.StartMode("Classic");
        Assert.Equal("3", game.Text("Message"));
        game.Run("wait 1");
        Assert.Equal("2", game.Text("Message"));
        game.Run("wait 1");
        Assert.Equal("1", game.Text("Message"));
        // GO comes with the start sound after the third second.
        Assert.Contains("sound: start", game.Run("wait 1"));
        Assert.Equal("GO!", game.Text("Message"));

        bool Sliceable((string name, float x, float y) o) => o.name.StartsWith("slice_object") && o.y > 200 && o.y < 800;
        var inView = game.Objects();
        // Polls for up to 10 s for a regular object between 200 and 800 px high.
        for (int i = 0; i < 100 && !inView.Any(Sliceable); i++, inView = game.Objects()) game.Run("wait 0.1");
        var (name, x, y) = inView.First(Sliceable);
        Assert.Contains("sound: slice", game.Run($"swipe {x - 30} {y - 30} {x + 30} {y + 30}"));
        // The points for a slice are its name's last character, so slice_object_3 would score 3.
        var score = name.Last().ToString();
        Assert.Equal(score, game.Text("Score"));

        // 20 s unsliced lets objects fall until the third skull shows, ending the game with the
        // name input open.
        game.Run("wait 20");
        var screen = game.Screen();
        Assert.Contains("image Skull3: skull", screen);
        Assert.Contains("button Restart", screen);
        Assert.DoesNotContain("button Pause", screen);
        Assert.Contains("input NameInput: ", screen);
        // The named score goes to slot 1 and the AddScore button disappears after one use; level
        // selection then shows it as the record.
        game.Run("type ANNA", "click AddScore");
        Assert.StartsWith($"Classic High Scores |  | 1. ANNA  ----------  {score} | 2.   ----------  0", game.Text("LeaderboardText"));
        Assert.DoesNotContain("button AddScore", game.Screen());
        game.Run("click Back", "click Home", "click Play");
        Assert.Equal("RECORD: " + score, game.Text("ClassicRecord"));
        Assert.Empty(game.Errors);
    }

    [Fact]
    public void SlicesInOneStrokeWithinTheWindowPayACombo()
    {
        using var game = Quiet("Classic");
        // Near the top of their flight the three hang side by side, 120 px apart.
        var thrown = Enumerable.Range(1, 3).Select(i => game.Throw("slice_object_" + i, i * 1.2f - 3.6f, 0)).ToArray();
        // These throws use a rise of 0, so the 2.3 s wait is the whole climb; objects 1 to 3 start
        // at x −2.4, −1.2 and 0.
        game.Run("wait 2.3");
        var left = Camera.main.WorldToScreenPoint(thrown[0].transform.position);
        // A 640 px stroke cuts all three: 1 + 2 + 3 = 6 points plus a bonus of 15 gives 21.
        var output = game.Run($"swipe {left.x - 50} {left.y - 10} {left.x + 590} {left.y + 10}");
        Assert.Equal(3, output.Split("sound: slice").Length - 1);
        Assert.Contains("sound: combo", output);
        Assert.Equal("COMBO: 3 |  +15", game.Text("Combo"));
        Assert.Equal("21", game.Text("Score"));

        // A stroke that ends before the window closes breaks the combo.
        thrown = Enumerable.Range(4, 3).Select(i => game.Throw("slice_object_" + i, i * 1.2f - 7.2f, 0)).ToArray();
        game.Run("wait 2.3");
        left = Camera.main.WorldToScreenPoint(thrown[0].transform.position);
        // This 290 px stroke still cuts 4, 5 and 6 but earns no bonus: 21 + 4 + 5 + 6 = 36.
        output = game.Run($"swipe {left.x - 50} {left.y - 10} {left.x + 240} {left.y + 10}");
        Assert.Equal(3, output.Split("sound: slice").Length - 1);
        game.Run("wait 0.5");
        Assert.Equal("36", game.Text("Score"));
    }

    [Fact]
    public void FallenObjectsCostLivesFreezeSlowsTimeAndABombEndsTheGame()
    {
        using var game = Quiet("Classic");
        // The bomb and the freeze object fall unsliced and cost no life; the regular object that
        // falls takes only the first skull.
        game.Throw("bomb", -1, 0);
        game.Throw("object_freeze", 1, 5);
        Assert.DoesNotContain(game.Screen(), l => l.StartsWith("image Skull"));
        game.Throw("slice_object_1", 0, 5);
        Assert.Contains("image Skull1: skull", game.Screen());
        Assert.DoesNotContain("image Skull2: skull", game.Screen());

        // Slicing freeze halves Time.timeScale and shows the frozen overlay.
        game.Slice(game.Throw("object_freeze"));
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Contains("image FrozenOverlay: none", game.Screen());
        // A sliced bomb ends the game within 2.2 s without offering name entry. Game over restores
        // time to 1 and hides the overlay, and Escape then returns to the menu scene, build index
        // 1.
        game.Slice(game.Throw("bomb"));
        game.Run("wait 2.2");
        var screen = game.Screen();
        Assert.Contains("button Restart", screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("input"));
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("image FrozenOverlay: none", screen);
        game.Run("key Escape", "wait 0.02");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void FreezeHalvesTimeWithTheOverlayUntilItEnds()
    {
        using var game = Quiet("TimeAttack");
        game.Slice(game.Throw("object_freeze"));
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Contains("image FrozenOverlay: none", game.Screen());
        // Time runs at half speed after 5.5 s and is normal again after 6.5 s.
        game.Run("wait 5.5");
        Assert.Equal(0.5f, Time.timeScale);
        game.Run("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("image FrozenOverlay: none", game.Screen());
    }

    [Fact]
    public void AddScorePutsTheNameInOrderOnAFullBoardAndTheRecordOutlivesARestart()
    {
        using var game = new Game();
        // A full Arcade board with scores 20, 18, … 2 for P1 to P10, plus a saved mode record of
        // 20.
        for (int rank = 1; rank <= 10; rank++)
        {
            PlayerPrefs.SetInt(rank + "HScoreArcade", 22 - 2 * rank);
            PlayerPrefs.SetString(rank + "HScoreNameArcade", "P" + rank);
        }
        PlayerPrefs.SetInt("Slicer_ArcadeModeRecord", 20);
        game.StartMode("Arcade");
        game.Run("wait 3.1");
        Object.FindObjectsOfType<Generator>()[0].enabled = false;
        // Objects 5 and 6 score 11, which falls between P5's 12 and P6's 10.
        game.Slice(game.Throw("slice_object_5", -1));
        game.Slice(game.Throw("slice_object_6", 1));
        game.Run("wait 60");
        Assert.Equal("11", game.Text("Score"));
        game.Run("type NEW", "click AddScore");
        // Skip(2) drops the title and the empty entry. NEW lands at rank 6, P6 to P9 move down
        // one, and P10 drops off the board.
        var ranks = game.Text("LeaderboardText").Split(" | ").Skip(2).Take(10).ToArray();
        Assert.Equal(new[] { "1. P1  ----------  20", "5. P5  ----------  12", "6. NEW  ----------  11", "7. P6  ----------  10", "10. P9  ----------  4" },
            new[] { ranks[0], ranks[4], ranks[5], ranks[6], ranks[9] });

        // After a restart the record still reads 20, since 11 did not beat it.
        game.Run("click Back", "click Restart", "wait 0.02");
        Assert.Equal("20", game.Text("Record"));
    }

    [Fact]
    public void TimeAttackPenaltiesTakeFiveSecondsAndTheTimerEndsTheGame()
    {
        using var game = Quiet("TimeAttack");
        game.Slice(game.Throw("slice_object_2"));
        var bomb = game.Throw("bomb");
        // A sliced bomb takes 5 s off the timer and leaves the score at 2; the range allows one
        // more second to tick between the two reads.
        int before = int.Parse(game.Text("Timer"));
        game.Slice(bomb);
        Assert.Equal("-5s", game.Text("Message"));
        int after = int.Parse(game.Text("Timer"));
        Assert.InRange(before - after, 5, 6);
        Assert.Equal("2", game.Text("Score"));
        // Just before the timer runs out there is no game over; 2.5 s later the game-over sound
        // plays.
        game.Run("wait " + (after - 0.5));
        Assert.DoesNotContain("button Restart", game.Screen());
        Assert.Contains("sound: gameover", game.Run("wait 2.5"));
        Assert.Contains("button Restart", game.Screen());

        // The record was beaten but no name was entered.
        game.Run("click Restart", "wait 0.02");
        // The record is stored at game over even without a name, so 2 shows after the restart.
        Assert.Equal("2", game.Text("Record"));
    }

    [Fact]
    public void ArcadeBurstsOnSliceObjectOneAndAddsZeroAndNegativeCosts()
    {
        // Seed 3 fixes the run's random choices for this test.
        using var game = new Game(3);
        game.StartMode("Arcade");
        game.Run("wait 3.1");
        var generator = Object.FindObjectsOfType<Generator>()[0];
        // In Arcade, slicing slice_object_1 doubles Time.timeScale and scores 1. During the 2 s
        // checked, no bomb or freeze object is thrown, and time is back to 1 by 2.6 s.
        game.Slice(game.Throw("slice_object_1"));
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal("1", game.Text("Score"));
        for (int i = 0; i < 10; i++)
        {
            Assert.DoesNotContain(game.Objects(), o => o.name == "bomb" || o.name == "object_freeze");
            game.Run("wait 0.2");
        }
        Assert.Equal(2f, Time.timeScale);
        game.Run("wait 0.6");
        Assert.Equal(1f, Time.timeScale);

        generator.enabled = false;
        game.Run("wait 4");
        // A sliced bomb shows −10 and takes the score from 1 to −9; a sliced freeze shows 0 and
        // does not slow time.
        game.Slice(game.Throw("bomb"));
        Assert.Equal("-10", game.Text("Message"));
        Assert.Equal("-9", game.Text("Score"));
        game.Slice(game.Throw("object_freeze"));
        Assert.Equal("0", game.Text("Message"));
        Assert.Equal(1f, Time.timeScale);
        // Waits up to 60 s for the timer to read 3, then starts a burst that runs past the end;
        // game over still puts time back to 1.
        for (int i = 0; i < 600 && game.Text("Timer") != "3"; i++) game.Run("wait 0.1");
        game.Slice(game.Throw("slice_object_1"));
        Assert.Equal(2f, Time.timeScale);
        game.Run("wait 3");
        Assert.Contains("button Restart", game.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void InGamePanelsPauseShowScoresQuitGoHomeAndRestart()
    {
        using var game = new Game();
        game.StartMode("TimeAttack");
        // Pause sets the time scale to 0, so the timer label does not change over the next 2 s.
        game.Run("wait 5", "click Pause");
        Assert.Equal(0f, Time.timeScale);
        var timer = game.Text("Timer");
        game.Run("wait 2");
        Assert.Equal(timer, game.Text("Timer"));
        // Escape closes the leaderboard back to the pause panel, and a second Escape closes the
        // pause panel and resumes.
        game.Run("click Leaderboard");
        Assert.StartsWith("Time High Scores |  | 1.   ----------  0", game.Text("LeaderboardText"));
        game.Run("key Escape");
        Assert.Null(game.Text("LeaderboardText"));
        Assert.Contains("button Resume", game.Screen());
        game.Run("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("button Resume", game.Screen());
        game.Run("key Escape", "click Quit");
        Assert.Equal("Leave the game?", game.Text("QuitQuestion"));
        // With the quit question open, one Escape leaves it shown with time at 1, and a second
        // Escape hides it.
        game.Run("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Leave the game?", game.Text("QuitQuestion"));
        game.Run("key Escape");
        Assert.Null(game.Text("QuitQuestion"));
        game.Run("click Pause", "click Quit", "click No");
        Assert.Null(game.Text("QuitQuestion"));

        // Restart reloads the TimeAttack scene, build index 3, at the first countdown step with
        // normal time. Home from pause goes to the menu scene and also restores time.
        game.Run("click Restart", "wait 0.02");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("3", game.Text("Message"));
        Assert.Equal(1f, Time.timeScale);
        game.Run("click Pause", "click Home", "wait 0.02");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(game.Errors);
    }
}
