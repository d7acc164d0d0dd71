using System;

// Starts the game at the splash and reads one command a line until the input ends or the game
// quits. An optional first argument seeds the random numbers.
public static class Program
{
    public static void Main(string[] args)
    {
        var player = new Player(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        player.Run(Console.In);
    }
}
