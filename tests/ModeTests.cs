/*
 * Plays the two sequence modes, CutCorrect and FollowLine, by reading object positions from the
 * screen dump and swiping through them. InView and CutInOrder turn wanted names into screen
 * coordinates, and Swipe and CutInOrder turn those into swipe commands. Icons reads the combo or
 * strip sprites that name what must be cut. The FollowLine tests also keep the list returned by
 * GetComboToSlice and watch it change as slices land.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests
{
    // Waits until a wanted object is in the middle of the screen, clear of the others.
    static (string name, float x, float y) InView(Game game, System.Func<string, bool> wanted, System.Func<string, bool> avoid = null)
    {
        // Polls for up to 400 steps of 0.05 s. Without avoid, every other object must be more than
        // 80 px away on its larger axis difference; with avoid, only objects whose names it
        // matches must be that far. An object at (500, 400) with a neighbour at (550, 490)
        // qualifies, since max(50, 90) = 90.
        for (int i = 0; i < 400; i++, game.Run("wait 0.05"))
        {
            var objects = game.Objects();
            foreach (var o in objects)
                if (wanted(o.name) && o.y > 300 && o.y < 800 && objects.All(p => p == o || avoid != null && !avoid(p.name) || System.Math.Max(System.Math.Abs(p.x - o.x), System.Math.Abs(p.y - o.y)) > 80)) return o;
        }
        throw new Xunit.Sdk.XunitException("nothing to slice came into view");
    }

    /// <summary>
    /// A 50 px diagonal centred on the object.
    /// </summary>
    static string Swipe((string name, float x, float y) o) => $"swipe {o.x - 25} {o.y - 25} {o.x + 25} {o.y + 25}";

    /// <summary>
    /// The text after ": " is the sprite name, which the tests compare directly with object names.
    /// </summary>
    static string[] Icons(Game game) => game.Screen().Where(l => l.StartsWith("image ComboImage") || l.StartsWith("image IconImage")).Select(l => l.Split(": ")[1]).ToArray();

    [Fact]
    public void CutCorrectShowsTheComboAndACorrectStrokeMovesToTheNextLevel()
    {
        using var game = new Game();
        // A record saved under the mode's key at an earlier game over, with no name on the board.
        PlayerPrefs.SetFloat("Slicer_OneCutModeRecord", 3.5f);
        game.StartMode("CutCorrect");
        game.Run("wait 4.2");
        Assert.Equal("STAGE 1.1", game.Text("Score"));
        // The Record label shows the saved mode record in the same stage format.
        Assert.Equal("STAGE 3.5", game.Text("Record"));
        var combo = Icons(game);
        Assert.Single(combo);

        // The corner stroke is answered with Wrong Combo, found either in the run's output or on
        // the Message label.
        Assert.Contains("Wrong Combo", game.Run("swipe 10 10 60 60") + game.Text("Message"));
        Assert.Contains("sound: slice", game.Run(Swipe(InView(game, n => n == combo[0]))));
        game.Run("wait 4.1");
        Assert.Equal("STAGE 1.2", game.Text("Score"));
        Assert.Equal(2, Icons(game).Length);

        // After 60 s the timer label is gone. The name entered puts the stage reached, 1.2, in
        // slot 1, and level selection then shows that slot rather than the 3.5 saved earlier.
        game.Run("wait 60");
        Assert.Null(game.Text("Timer"));
        game.Run("type CUT", "click AddScore");
        Assert.StartsWith("Cut Correct High Scores |  | 1. CUT  ----------  1.2 | 2.   ----------  0", game.Text("LeaderboardText"));
        game.Run("click Back", "click Home", "click Play");
        Assert.Equal("RECORD: 1.2", game.Text("CutCorrectRecord"));
        Assert.Empty(game.Errors);
    }

    // One stroke that cuts the combo's names in order from the row as shown, once it nears the
    // top of its flight: it slides level between objects, as a drag that keeps y slices nothing,
    // and cuts each with a short diagonal.
    static string CutInOrder(Game game, string[] combo)
    {
        var row = game.Objects();
        // Waits in 0.02 s steps until the first listed object reaches y 780, near the top of its
        // flight.
        for (int i = 0; i < 400 && (row.Count == 0 || row[0].y < 780); i++, row = game.Objects()) game.Run("wait 0.02");
        float x = 0, y = 824;
        var path = new System.Collections.Generic.List<float>();
        foreach (var name in combo)
        {
            // The nearest remaining object with that name to the current x is taken and removed,
            // so repeated names go to different objects.
            var next = row.Where(o => o.name == name).OrderBy(o => System.Math.Abs(o.x - x)).First();
            row.Remove(next);
            // The stroke alternates between y 824 and y 830. Going from x 0 to an object at 400
            // adds (394, 824) and (400, 830); going on to one at 600 adds (594, 830) and (600,
            // 824). Each object is crossed by a 6 px diagonal and each gap by a level drag.
            path.AddRange(new[] { next.x + (next.x > x ? -6 : 6), y, next.x, y += y > 827 ? -6 : 6 });
            x = next.x;
        }
        return "swipe " + string.Join(" ", path);
    }

    [Fact]
    public void AWrongStrokeThrowsTheSameObjectsAgainAndAClearedStageRestoresTheTimer()
    {
        using var game = new Game();
        game.StartMode("CutCorrect");
        game.Run("wait 4.2");
        var combo = Icons(game);
        var wrong = InView(game, n => n != combo[0]);
        // Sorting compares the rethrow as a set of names, not by position.
        var thrown = game.Objects().Select(o => o.name).OrderBy(n => n).ToArray();
        game.Run(Swipe(wrong));
        Assert.Equal("Wrong Combo", game.Text("Message"));
        // 4.5 s later the level is unchanged and the same objects are thrown again.
        game.Run("wait 4.5");
        Assert.Equal("STAGE 1.1", game.Text("Score"));
        Assert.Equal(thrown, game.Objects().Select(o => o.name).OrderBy(n => n));

        // The stage played: each level's combo cut in one stroke, until stage 2 begins.
        int timer = int.Parse(game.Text("Timer"));
        // For each level, the loop waits up to 10 s for the Score label to move on before reading
        // the next combo.
        for (int level = 1; level <= 5; level++)
        {
            Assert.Equal("STAGE 1." + level, game.Text("Score"));
            game.Run(CutInOrder(game, Icons(game)));
            for (int i = 0; i < 100 && game.Text("Score") == "STAGE 1." + level; i++) game.Run("wait 0.1");
        }
        game.Run("wait 1.1");
        Assert.Equal("STAGE 2.1", game.Text("Score"));
        // Clearing the stage puts time back: the timer is higher than it was during stage 1 and no
        // higher than 60.
        Assert.InRange(int.Parse(game.Text("Timer")), timer + 1, 60);
        Assert.Empty(game.Errors);
    }

    [Fact]
    public void FollowLineScoresTheHeadOfTheSequenceAndEndsWhenTenIconsPileUp()
    {
        using var game = new Game();
        game.StartMode("FollowLine");
        // The returned list is live: the asserts below see its count drop after a slice.
        var sequence = Object.FindObjectsOfType<GeneratorPipeline>()[0].GetComboToSlice();
        game.Run("wait 3.5");
        Assert.Equal(500, sequence.Count);
        var icons = Icons(game);
        // The strip shows the first ten names of the 500-long sequence.
        Assert.Equal(sequence.Take(10), icons);

        var head = sequence[0];
        var next = sequence[1];
        var output = game.Run(Swipe(InView(game, n => n == head)));
        Assert.Contains("sound: slice", output);
        // The score gained is the head name's last character. The head leaves the list, and the
        // strip's icons move up by one.
        Assert.Equal(head.Last().ToString(), game.Text("Score"));
        Assert.Equal(499, sequence.Count);
        Assert.Equal(next, sequence[0]);
        Assert.Equal(icons.Skip(1), Icons(game).Take(9));

        var strip = Object.FindObjectsOfType<GenerateIcons>()[0];
        // Before the game ends, fewer than ten icons sit in the strip. 20 s without slicing lets
        // ten or more pile up, which ends the game.
        Assert.InRange(strip.GetChilds(), 0, 9);
        Assert.Contains("sound: gameover", game.Run("wait 20"));
        Assert.InRange(strip.GetChilds(), 10, 20);
        game.Run("wait 1.2");
        Assert.Contains("button Restart", game.Screen());
        Assert.Empty(game.Errors);
    }

    [Fact]
    public void AWrongSliceLeavesTheHeadAndSpeedsTheStripUpForAWhile()
    {
        using var game = new Game();
        game.StartMode("FollowLine");
        var sequence = Object.FindObjectsOfType<GeneratorPipeline>()[0].GetComboToSlice();
        var strip = Object.FindObjectsOfType<GenerateIcons>()[0].transform;
        game.Run("wait 4");
        // Measures how far the last strip icon moves left in 0.5 s: about 30 units normally, about
        // 75 after a wrong slice, and about 30 again 5 s later.
        float Moved()
        {
            var last = strip.GetChild(strip.childCount - 1);
            float from = last.position.x;
            game.Run("wait 0.5");
            return from - last.position.x;
        }
        Assert.InRange(Moved(), 29, 31);

        var head = sequence[0];
        // Cuts a non-head object while keeping the head clear of the stroke, so only a wrong cut
        // is made; score, head and count stay unchanged.
        game.Run(Swipe(InView(game, n => n != head, n => n == head)));
        Assert.Equal("0", game.Text("Score"));
        Assert.Equal(head, sequence[0]);
        Assert.Equal(500, sequence.Count);
        Assert.InRange(Moved(), 74, 76);
        game.Run("wait 5");
        Assert.InRange(Moved(), 29, 31);

        // The sequence down to its last name.
        sequence.RemoveRange(1, sequence.Count - 1);
        // With one name left, that head is still thrown within 4.1 s.
        game.Run("wait 4.1");
        Assert.Contains(game.Objects(), o => o.name == head);
        Assert.Empty(game.Errors);
    }
}
