using System;

/// <summary>./play: the game from stdin commands; the first argument names the preferences file.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Player.Launch(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Player.Execute(line)) break;
        }
    }
}
