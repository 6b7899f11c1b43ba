using System;

/// <summary>
/// Starts the game on the engine stand-in; commands come one a line on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Host.Run(Console.In);
    }
}
