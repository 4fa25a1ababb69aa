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
            try
            {
                Console.Write(host.Execute(line));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException || e is OverflowException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        if (!host.Quitted)
        {
            Console.Write(host.Execute("quit"));
        }
        return 0;
    }
}
