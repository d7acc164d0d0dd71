using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the player, with what it writes captured: commands go in as typed, and the screen
/// is read back through its "show" command.
/// </summary>
public sealed class Game : IDisposable
{
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    readonly TextWriter savedOut = Console.Out, savedError = Console.Error;
    public readonly Player Player;

    public Game(int seed = 1)
    {
        Console.SetOut(output);
        Console.SetError(errors);
        Player = new Player(seed);
    }

    public string Errors => errors.ToString();

    // What the commands wrote.
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands) Player.Do(command);
        return output.ToString().Substring(from);
    }

    public string[] Screen() => Run("show").Split('\n', StringSplitOptions.RemoveEmptyEntries);

    // The text of a label on screen, or null when it is not shown.
    public string Text(string name) =>
        Screen().Where(l => l.StartsWith("text " + name + ": ")).Select(l => l.Substring(name.Length + 7)).FirstOrDefault();

    public List<(string name, float x, float y)> Objects() => Screen().Where(l => l.StartsWith("object ")).Select(l =>
    {
        var parts = l.Split(' ');
        var xy = parts[3].Split(',');
        return (parts[1], float.Parse(xy[0]), float.Parse(xy[1]));
    }).ToList();

    public void ToMenu() => Run("wait 6.1", "click Start");

    public void StartMode(string button)
    {
        ToMenu();
        Run("click Play", "click " + button, "wait 0.02");
    }

    // Throws a pooled object from the generator as the generators do, and lets it rise into view.
    public GameObject Throw(string name, float x = 0, float rise = 1.4f)
    {
        var thrown = PoolManager.instance.GetObjectByName(name);
        thrown.transform.position = new Vector3(x, -6, 0);
        Run("wait " + rise);
        return thrown;
    }

    // A short diagonal swipe across where the object will be, as a finger would make it.
    public string Slice(GameObject target)
    {
        var at = target.transform.position + target.GetComponent<Rigidbody>().velocity * 0.05f;
        var screen = Camera.main.WorldToScreenPoint(at);
        return Run($"swipe {screen.x - 30} {screen.y - 30} {screen.x + 30} {screen.y + 30}");
    }

    public void Dispose()
    {
        Console.SetOut(savedOut);
        Console.SetError(savedError);
    }
}
