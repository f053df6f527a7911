using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays command lines through the start's Game, as `dotnet run --project example` does.</summary>
sealed class Play
{
    readonly StringWriter output = new StringWriter();
    readonly Game game;

    public Play(params string[] lines)
    {
        game = new Game(output);
        Run(lines);
    }

    /// <summary>Runs the lines and gives what they printed.</summary>
    public string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var line in lines.SelectMany(l => l.Split('\n'))) game.Run(line);
        return output.ToString().Substring(from);
    }

    /// <summary>Takes a tool, works the plots with it (Mouse1 where the tool needs it) and sets it
    /// down before a landmark.</summary>
    public string Work(string tool, bool mouse1, string drop, params string[] plots) =>
        Run(new[] { "look " + tool, "hold Mouse0" }
            .Concat(plots.SelectMany(p => mouse1 ? new[] { "look Slot(Clone)" + p, "press Mouse1" } : new[] { "look Slot(Clone)" + p }))
            .Concat(new[] { "look " + drop, "release Mouse0" }).ToArray());

    public string Helper() => Run("look Aiutante", "press Mouse0");

    /// <summary>Opens the book, clicks the rows, confirms and closes, then collects from the courier.</summary>
    public string Buy(params string[] rows) =>
        Run(new[] { "look BookOpen", "press Mouse0", "wait 2" }.Concat(rows.Select(r => "click " + r))
            .Concat(new[] { "click Conferma", "click Chiudi", "wait 32", "look Trattore", "press Mouse0" }).ToArray());

    /// <summary>Carries the crate over the plots' produce and into the sale area, then calls the customer.</summary>
    public string Sell(int calls, params string[] plots) =>
        Run(new[] { "look Cassetta", "hold Mouse0" }.Concat(plots.Select(p => "look Slot(Clone)" + p))
            .Concat(new[] { "look AreaVendita", "release Mouse0" })
            .Concat(Enumerable.Repeat(new[] { "look Megafono", "press Mouse0", "wait 4" }, calls).SelectMany(c => c)).ToArray());

    public static T Get<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>(true).First(c => c.name == name);

    public static ContatoreSlotsLavorati Counter => Get<ContatoreSlotsLavorati>("ContatoreSlotsLavorati");

    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    public static float Height(int x, int z) => Get<Terrain>("Terrain").terrainData.GetHeights(x, z, 1, 1)[0, 0];
}
