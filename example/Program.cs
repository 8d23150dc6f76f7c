using System;

/// <summary>
/// The example host: starts "Menu", or the scene named by the first argument, with an optional seed
/// for Random as the second, then reads one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? args[0] : "Menu", args.Length > 1 ? int.Parse(args[1]) : null);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            host.Do(line);
        }
    }
}
