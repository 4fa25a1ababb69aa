/*
 * Starts a GameHost on a data folder and runs console commands against it, failing the test on any
 * refused command.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game in-process through the host, as `dotnet run --project host` does.
public static class TestGame
{
    public static string NewDataFolder()
    {
        return Directory.CreateTempSubdirectory("game-test-").FullName;
    }

    public static GameHost Boot(string data = null, params string[] args)
    {
        var host = new GameHost();
        host.Start(new[] { "--data", data ?? NewDataFolder() }.Concat(args).ToArray());
        return host;
    }

    public static void Run(GameHost host, params string[] lines)
    {
        foreach (string line in lines)
        {
            string output = host.Execute(line);
            // An answer beginning "no " or "unknown" fails the test, naming both the command and
            // the answer.
            Assert.False(output.StartsWith("no ") || output.StartsWith("unknown"), line + ": " + output);
        }
    }
}
