// Starts the game: loads the first scene, then runs the commands read from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Do(line);
        }
    }
}
