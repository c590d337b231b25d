using System;

/// <summary>
/// The start: reads the commands of the README from standard input and runs them on the game.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var session = new Session(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!session.Execute(line))
            {
                Console.WriteLine("The game quit.");
                return;
            }
        }
        Console.WriteLine("End of input.");
    }
}
