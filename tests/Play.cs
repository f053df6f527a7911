using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays command lines through the start's Game, as `dotnet run --project example` does.</summary>
static class Play
{
    public static string Lines(params string[] lines)
    {
        var output = new StringWriter();
        var game = new Game(output);
        foreach (var line in lines.SelectMany(l => l.Split('\n'))) game.Run(line);
        return output.ToString();
    }

    public static T Get<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>(true).First(c => c.name == name);
}
