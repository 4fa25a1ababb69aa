using System;

// The start: does the Unity player's part. Reads one command a line from standard input.
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost();
        Console.Write(host.Start(args));
        string line;
        while (!host.Quitted && (line = Console.ReadLine()) != null)
        {
            Console.Write(host.Execute(line));
        }
        if (!host.Quitted)
        {
            Console.Write(host.Execute("quit"));
        }
        return 0;
    }
}
