/*
 * Plays each level from load to its end screen through Play's helpers. As goals are met, the
 * mission texts turn into V) lines, and CameraMissionFailed/Titolo reads -MISSION COMPLETE- with
 * the level's own message. The tutorial opens seventeen panels one by one, each through the
 * Aiutante helper and each closed with ChiudiTutorial. The numbered levels chain Work, Buy, Sell
 * and raw commands in the order the plot phases allow. A theory checks that buying Carota in
 * Livello4, 5 and 6 fails the mission instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Plots Slot(Clone)00 and Slot(Clone)01, the first two in the grid, worked by most levels.
    /// </summary>
    static readonly string[] Pair = { "00", "01" };

    /// <summary>
    /// Reads the UI Text named Missione plus n; a met goal replaces its number with V), so
    /// Livello1's first mission goes from "1) Taglia l'erba di 2 terreni" to "V) Taglia l'erba di 2
    /// terreni".
    /// </summary>
    static string Mission(int n) => Play.Text("Missione" + n);

    static void AssertComplete(Play play, string message)
    {
        // Runs 3 s of game time before the show dump, whose lines read path: text; both the end
        // title and the level's message must be in it.
        string output = play.Run("wait 3", "show");
        Assert.Contains("CameraMissionFailed/Titolo: -MISSION COMPLETE-", output);
        Assert.Contains(message, output);
    }

    /// <summary>
    /// Uses activeSelf, so an object counts as active even under an inactive parent; Get also finds
    /// inactive objects.
    /// </summary>
    static bool Active(string name) => Play.Get<Transform>(name).gameObject.activeSelf;

    [Fact]
    public void TheTutorialLeadsStepByStepToSelling()
    {
        // After 1 s, Pannello0 is up and the player is paused; Btn_Comandi swaps Testo for
        // Comandi, and ChiudiTutorial closes the panel and unpauses the player.
        var play = new Play("load Tutorial", "wait 1");
        var player = Play.Get<FirstPersonAIO>("FirstPerson-AIO");
        Assert.True(Active("Pannello0") && player.controllerPauseState);
        play.Run("click Btn_Comandi");
        Assert.True(Active("Comandi") && !Active("Testo"));
        play.Run("click ChiudiTutorial");
        Assert.False(Active("Pannello0") || player.controllerPauseState);

        // panel counts the panels opened so far; Step runs its lines, asks the helper, expects
        // Pannello with the next number and closes it, so the lines given to each Step are what
        // must unlock that panel.
        int panel = 0;
        void Step(params string[] lines)
        {
            play.Run(lines);
            play.Helper();
            Assert.True(Active("Pannello" + ++panel), "panel " + panel);
            play.Run("click ChiudiTutorial");
        }
        // Three plots: both columns of row 0 and the first plot of row 1.
        string[] plots = { "00", "01", "10" };
        Step();
        Step("hold W", "wait 0.2", "release W");
        Step("press LeftShift");
        Step("press F");
        // Q is pressed twice, so the plot highlight it toggles is off again before the next step.
        Step("press Q", "press Q");
        // Asking the helper again after the Q step shows Pannello5 once more instead of advancing,
        // so this check goes around Step and panel stays at 5; twelve more Steps bring it to 17.
        play.Helper();
        Assert.True(Active("Pannello5"));
        play.Run("click ChiudiTutorial");
        play.Work("Tosaerba", false, "Megafono", plots);
        Step();
        play.Work("Rastrello", true, "Carriola", plots);
        Step();
        play.Work("Pala", true, "BookOpen", plots);
        Step();
        Step("press I", "press I");
        play.Buy("Carota");
        Step();
        // Alpha1 selects the first inventory slot, then each of the three plots is looked at and
        // clicked once to sow it.
        play.Run(new[] { "press Alpha1" }.Concat(plots.SelectMany(p => new[] { "look Slot(Clone)" + p, "press Mouse0" })).ToArray());
        Step();
        play.Work("PalaPuntaQuadra", true, "Aiutante", plots);
        Step();
        play.Work("Annaffiatoio", false, "Slot(Clone)60", plots);
        Step();
        // Each 2 s wait lets the plots' current time_ phase run out, since the next tool acts only
        // on plots in its own phase.
        play.Run("wait 2");
        play.Work("Insetticida", true, "Tosaerba", plots);
        Step();
        play.Run("wait 2");
        play.Work("Annaffiatoio", false, "Slot(Clone)40", plots);
        Step();
        // SpaventaPasseri is set down by Slot(Clone)20, outside the worked three; releasing it
        // moves the waiting plots on.
        play.Run("wait 2", "look SpaventaPasseri", "hold Mouse0", "look Slot(Clone)20", "release Mouse0");
        Step();
        play.Run("wait 2");
        play.Work("Pala", true, "Rastrello", plots);
        Step();
        Assert.Equal(17, panel);
        // Carries Cassetta over the three plots into AreaVendita, then presses Megafono twice with
        // 4 s after each press.
        play.Sell(2, plots);
        Assert.True(Play.Get<AudioSource>("Tutorial").isPlaying);
        AssertComplete(play, "Il tutorial è stato completato con successo!");
    }

    [Fact]
    public void Livello1_MowAndRake()
    {
        // The helper shows HelpSlot1 before any work and HelpSlot2 after the first mission, so its
        // hint follows the current mission.
        var play = new Play("load Livello1");
        play.Helper();
        Assert.True(Active("HelpSlot1"));
        // Tosaerba acts on sight, so no Mouse1 is pressed; Rastrello needs Mouse1 on each plot.
        play.Work("Tosaerba", false, "Megafono", Pair);
        Assert.Equal("V) Taglia l'erba di 2 terreni", Mission(1));
        play.Helper();
        Assert.True(Active("HelpSlot2"));
        play.Work("Rastrello", true, "Aiutante", Pair);
        Assert.Equal("V) Rastrella 2 terreni", Mission(2));
        AssertComplete(play, "La tua prima esperienza da farmer.");
    }

    [Fact]
    public void Livello2_DigSowAndLevel()
    {
        var play = new Play("load Livello2");
        play.Work("Pala", true, "Megafono", Pair);
        Assert.StartsWith("V)", Mission(1));
        // Sowing in Livello2 is done with raw commands, since it needs a slot selected with Alpha1
        // rather than a held tool.
        play.Run("press Alpha1", "look Slot(Clone)00", "press Mouse0", "look Slot(Clone)01", "press Mouse0");
        Assert.StartsWith("V)", Mission(2));
        play.Work("PalaPuntaQuadra", true, "Aiutante", Pair);
        Assert.StartsWith("V)", Mission(3));
        AssertComplete(play, "Hai iniziato a sporcarti le mani di terra.");
    }

    [Fact]
    public void Livello3_WaterSprayWaterAndScarecrow()
    {
        var play = new Play("load Livello3");
        play.Work("Annaffiatoio", false, "Megafono", Pair);
        play.Run("wait 2");
        play.Work("Insetticida", true, "BookOpen", Pair);
        play.Run("wait 2");
        play.Work("Annaffiatoio", false, "Aiutante", Pair);
        Assert.StartsWith("V)", Mission(3));
        play.Run("wait 2", "look SpaventaPasseri", "hold Mouse0", "look Slot(Clone)10", "release Mouse0");
        Assert.Equal("V) Proteggi 2 terreni con lo spaventapasseri", Mission(4));
        AssertComplete(play, "Un paio di vermi e degli uccelli non ti hanno fermato!");
    }

    [Fact]
    public void Livello4_BuyTheCrateHarvestFillItAndSell()
    {
        var play = new Play("load Livello4");
        // Buying Cassetta alone completes mission 1.
        play.Buy("Cassetta");
        Assert.Equal("V) Compra la cassetta", Mission(1));
        // Eight plots, both columns of rows 0 to 3.
        var plots = new[] { "00", "01", "10", "11", "20", "21", "30", "31" };
        play.Work("Pala", true, "Megafono", plots);
        Assert.StartsWith("V)", Mission(2));
        // Mouse0 stays held after the Cassetta passes over the eight dug plots; Sell with zero
        // calls then only carries it into AreaVendita.
        play.Run(new[] { "look Cassetta", "hold Mouse0" }.Concat(plots.Select(p => "look Slot(Clone)" + p)).ToArray());
        Assert.StartsWith("V)", Mission(3));
        play.Sell(0);
        var bought = Play.Get<ContatoreProdottiComprati>("ContatoreProdottiComprati");
        // Presses Megafono until ContatoreProdottiComprati reports 6 bought, checked before each
        // press, with at most 8 presses of 4 s, so the loop waits at most 32 s.
        for (int call = 0; call < 8 && bought.n_comprati < 6; call++) play.Run("look Megafono", "press Mouse0", "wait 4");
        Assert.StartsWith("V)", Mission(4));
        AssertComplete(play, "Finalmente si inizia a guadagnare");
    }

    [Fact]
    public void Livello5_BuyTheRakeAndGrowToHarvest()
    {
        var play = new Play("load Livello5");
        play.Helper();
        // Asking the helper at the start plays the first voceAiutante source of Livello5.
        Assert.True(Play.Get<Livello5>("Livello5").voceAiutante[0].isPlaying);
        play.Buy("Rastrello");
        Assert.StartsWith("V)", Mission(1));
        play.Work("Rastrello", true, "Carriola", Pair);
        play.Work("Pala", true, "Aiutante", Pair);
        play.Run("press Alpha1", "look Slot(Clone)00", "press Mouse0", "look Slot(Clone)01", "press Mouse0");
        play.Work("PalaPuntaQuadra", true, "Tosaerba", Pair);
        play.Work("Annaffiatoio", false, "Megafono", Pair);
        play.Run("wait 2");
        play.Work("Insetticida", true, "BookOpen", Pair);
        play.Run("wait 2");
        play.Work("Annaffiatoio", false, "Insetticida", Pair);
        // The last 2 s wait after SpaventaPasseri lets time_4 pass, so Pala can then dig the grown
        // plots.
        play.Run("wait 2", "look SpaventaPasseri", "hold Mouse0", "look Slot(Clone)10", "release Mouse0", "wait 2");
        play.Work("Pala", true, "Megafono", Pair);
        Assert.All(Enumerable.Range(1, 6), n => Assert.StartsWith("V)", Mission(n)));
        AssertComplete(play, "Te la sei cavata bene!");
    }

    [Fact]
    public void Livello6_SellOrderSowHarvestAndSellAgain()
    {
        var play = new Play("load Livello6");
        var bought = Play.Get<ContatoreProdottiComprati>("ContatoreProdottiComprati");
        // As in Livello4, but the loop stops at 5 bought.
        for (int call = 0; call < 8 && bought.n_comprati < 5; call++) play.Run("look Megafono", "press Mouse0", "wait 4");
        Assert.StartsWith("V)", Mission(1));
        play.Buy("Pomodoro", "Pomodoro");
        Assert.StartsWith("V)", Mission(2));
        // All fourteen plots: rows 0 to 6, with columns 0 and 1 in each, from "00" to "61".
        var all = Enumerable.Range(0, 7).SelectMany(r => new[] { r + "0", r + "1" }).ToArray();
        play.Run(new[] { "press Alpha1" }.Concat(all.SelectMany(p => new[] { "look Slot(Clone)" + p, "press Mouse0" })).ToArray());
        Assert.StartsWith("V)", Mission(3));
        var three = new[] { "00", "01", "10" };
        play.Work("PalaPuntaQuadra", true, "Megafono", three);
        play.Work("Annaffiatoio", false, "BookOpen", three);
        play.Run("wait 2");
        play.Work("Insetticida", true, "Aiutante", three);
        play.Run("wait 2");
        play.Work("Annaffiatoio", false, "Tosaerba", three);
        play.Run("wait 2", "look SpaventaPasseri", "hold Mouse0", "look Slot(Clone)20", "release Mouse0", "wait 2");
        play.Work("Pala", true, "Carriola", three);
        Assert.StartsWith("V)", Mission(4));
        play.Sell(0, three);
        // Up to 16 presses until 15 bought, at most 64 s of waiting.
        for (int call = 0; call < 16 && bought.n_comprati < 15; call++) play.Run("look Megafono", "press Mouse0", "wait 4");
        Assert.StartsWith("V)", Mission(5));
        AssertComplete(play, "Sei un vero farmer!");
    }

    [Theory]
    [InlineData("Livello4")]
    [InlineData("Livello5")]
    [InlineData("Livello6")]
    public void ABuyOtherThanTheLevelAsksForFailsIt(string level)
    {
        // Buying Carota when the level asks for another row must show the failure title and
        // message within 0.1 s of the end of Buy's commands.
        var play = new Play("load " + level);
        play.Buy("Carota");
        string output = play.Run("wait 0.1", "show");
        Assert.Contains("CameraMissionFailed/Titolo: -MISSION FAILED-", output);
        Assert.Contains("Oh no! Hai speso i soldi in modo sbagliato", output);
    }
}
