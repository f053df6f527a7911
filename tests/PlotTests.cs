/*
 * Works single plots and tools, then reads each LevelableTerrain's fase, its children, the
 * ContatoreSlotsLavorati counters and the terrain heights. The fase chain in
 * EachCambiaFaseMovesAPlotExactlyOnePhase sets the order every tool check relies on. A tool
 * changes only plots in its own phase, and timed phases pass with waits. RaiseTerrain,
 * SemiManagement and ManagePlant each move a plot one phase through their private CambiaFase.
 * Failure timers, the Worm and Aquila animators and harvesting are checked against the same fase.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlotTests
{
    /// <summary>
    /// Plots are named Slot(Clone) followed by row and column digits.
    /// </summary>
    static LevelableTerrain Plot(string rc) => Play.Get<LevelableTerrain>("Slot(Clone)" + rc);
    /// <summary>
    /// Counts only direct children with that name, not deeper descendants.
    /// </summary>
    static int Plants(LevelableTerrain plot, string name) =>
        Enumerable.Range(0, plot.transform.childCount).Count(i => plot.transform.GetChild(i).name == name);

    [Fact]
    public void TheFarmTerrainGetsAGridOfPlotsFromItsTemplate()
    {
        new Play("load Livello1");
        var plots = Object.FindObjectsOfType<LevelableTerrain>(true);
        // Fourteen plots, seven rows of two, are found, and no object, active or not, keeps the
        // name Slot.
        Assert.Equal(14, plots.Length);
        Assert.DoesNotContain(plots, p => p.name == "Slot");
        // Plot 61 lies 0.85 further in x and 6 × 0.75 = 4.5 back in z from plot 00, compared to
        // three decimals.
        Vector3 first = Plot("00").transform.position, last = Plot("61").transform.position;
        Assert.Equal(first.x + 0.85f, last.x, 3);
        Assert.Equal(first.z - 6 * 0.75f, last.z, 3);
        Assert.Equal("TerrainFarmCenterNordEst", Plot("61").transform.parent.name);
    }

    [Fact]
    public void LookingShowsTheHintAndHoldingTheButtonClicks()
    {
        var play = new Play("load Livello1", "look Pala");
        // Looking at Pala shows TextLeftMouse; looking at a plot replaces it with TextTosaerba.
        Assert.Contains("Canvas/TextLeftMouse", play.Run("show"));
        string output = play.Run("look Slot(Clone)00", "show");
        Assert.Contains("Canvas/TextTosaerba", output);
        Assert.DoesNotContain("TextLeftMouse", output);
        // Holding Mouse0 marks the looked-at plot's ObjectClicked, and releasing it clears the
        // flag.
        play.Run("hold Mouse0");
        Assert.True(Plot("00").GetComponent<ObjectClicked>().isClicked);
        play.Run("release Mouse0");
        Assert.False(Plot("00").GetComponent<ObjectClicked>().isClicked);
    }

    [Fact]
    public void ToolsAreTakenWithinReach_AndDroppedOnReleaseEscapeOrLagging()
    {
        // Walking back with S for 0.5 s at walkSpeed 3 moves the player about 1.5 units, which
        // leaves Pala out of reach, so holding Mouse0 does not take it.
        var play = new Play("load Livello1", "look Pala", "hold S", "wait 0.5", "release S", "hold Mouse0");
        var pala = Play.Get<TakeObject>("Pala");
        Assert.False(pala.in_use);
        play.Run("release Mouse0", "look Pala", "hold Mouse0");
        Assert.True(pala.in_use);
        // A taken tool is parented under PosDestination; releasing it clears the parent and leaves
        // it at 160 degrees on x.
        Assert.Equal("PosDestination", pala.transform.parent.name);
        play.Run("look Megafono", "release Mouse0");
        Assert.False(pala.in_use);
        Assert.Null(pala.transform.parent);
        Assert.Equal(160f, pala.transform.eulerAngles.x, 1);

        var player = Play.Get<FirstPersonAIO>("FirstPerson-AIO");
        play.Run("look Carriola", "hold Mouse0");
        // Holding Carriola slows the player to 1 and 1.3; Escape drops it and restores 3 and 4.
        Assert.Equal((1f, 1.3f), (player.walkSpeed, player.sprintSpeed));
        play.Run("press Escape");
        Assert.False(Play.Get<TakeObject>("Carriola").in_use);
        Assert.Equal((3f, 4f), (player.walkSpeed, player.sprintSpeed));

        play.Run("click Btn_Resume", "release Mouse0", "look Tosaerba", "hold Mouse0");
        var tosaerba = Play.Get<TakeObject>("Tosaerba");
        // Moving the held Tosaerba 2 units away makes it drop within one 0.02 s step.
        tosaerba.transform.position += new Vector3(0, 0, 2);
        play.Run("wait 0.02");
        Assert.False(tosaerba.in_use);
    }

    [Fact]
    public void QLightsThePlotsOfTheHeldToolsPhase_OrAllWithEmptyHands()
    {
        // The first Q lights the CubeSlot of every active plot; Substring(11) strips the eleven
        // characters of "Slot(Clone)", so "Slot(Clone)00" gives "00".
        var play = new Play("load Livello2", "press Q");
        Renderer Cube(string rc) => Plot(rc).transform.Find("CubeSlot").GetComponent<Renderer>();
        Assert.All(Object.FindObjectsOfType<LevelableTerrain>(false), p => Assert.True(Cube(p.name.Substring(11)).enabled));
        play.Run("press Q");
        Assert.False(Cube("00").enabled);
        // With Pala held, Q lights only plots in Pala's phase; digging 00 moves it on, so its cube
        // goes off while 01 stays lit.
        play.Run("look Pala", "hold Mouse0", "press Q", "look Slot(Clone)00", "press Mouse1");
        Assert.False(Cube("00").enabled);
        Assert.True(Cube("01").enabled);
    }

    [Fact]
    public void TheMowerCutsTheGrassOfAPlotWaitingForIt()
    {
        // Looking at plot 00 while holding Tosaerba is enough; no button is pressed.
        var play = new Play("load Livello1", "look Tosaerba", "hold Mouse0", "look Slot(Clone)00");
        var grass = Plot("00").transform.Find("GrassSlot");
        // Cutting shrinks the grass to 0.03 in x, puts it 0.25 below the plot, moves fase to
        // rastrello and counts 1.
        Assert.Equal(0.03f, grass.localScale.x);
        Assert.Equal(Plot("00").transform.position.y - 0.25f, grass.position.y, 3);
        Assert.Equal("rastrello", Plot("00").fase);
        Assert.Equal(1, Play.Counter.n_tosaerba);
        Assert.True(grass.GetComponent<AudioSource>().isPlaying);
        Assert.True(grass.GetChild(0).GetComponent<ParticleSystem>().emission.enabled);
        // The cutting sound and the grass particles stop after 1 s.
        play.Run("wait 1");
        Assert.False(grass.GetComponent<AudioSource>().isPlaying);
        Assert.False(grass.GetChild(0).GetComponent<ParticleSystem>().emission.enabled);
    }

    [Fact]
    public void RakeAndSpadeReshapeTheHeightmapOnTheirPhaseOnly()
    {
        var play = new Play("load Livello1");
        Assert.Equal(0.1f, Play.Height(480, 270));
        play.Work("Tosaerba", false, "Megafono", "00");
        // Pala on a plot in rastrello changes nothing: the fase and n_pala1 stay as they were.
        play.Work("Pala", true, "BookOpen", "00");
        Assert.Equal("rastrello", Plot("00").fase);
        Assert.Equal(0, Play.Counter.n_pala1);
        play.Work("Rastrello", true, "Aiutante", "00");
        Assert.Equal("pala_1", Plot("00").fase);
        Assert.Null(Plot("00").transform.Find("GrassSlot"));
        // Raking removes GrassSlot and lowers the sample from 0.1 to 0.08, and the spade then
        // brings it to 0.
        Assert.Equal(0.08f, Play.Height(480, 270));
        play.Work("Pala", true, "Carriola", "00");
        Assert.Equal("seme", Plot("00").fase);
        Assert.Equal(0f, Play.Height(480, 270));
        Assert.Equal((1, 1), (Play.Counter.n_rastrello, Play.Counter.n_pala1));
    }

    [Fact]
    public void TheInventoryOpensWithEmptyHands_AndSelectsFilledSlotsOnly()
    {
        var play = new Play("load Livello2", "press I");
        var canvas = Play.Get<Canvas>("CanvasInventory");
        var inventory = canvas.GetComponent<InventoryManagement>();
        Assert.True(canvas.enabled);
        play.Run("press I", "look Pala", "hold Mouse0", "press I");
        Assert.False(canvas.enabled);
        // Alpha2 and Keypad2 leave slot_selected at 0, while Alpha1 selects slot 1.
        play.Run("look Megafono", "release Mouse0", "press Alpha2", "press Keypad2");
        Assert.Equal(0, inventory.slot_selected);
        play.Run("press Alpha1");
        Assert.Equal(1, inventory.slot_selected);
        // The selected slot's image gets alpha 0.9 and SacchettoCarota shows; Alpha0 clears both.
        Assert.Equal(0.9f, Play.Get<Image>("Slot1").color.a);
        Assert.True(Play.Get<Transform>("SacchettoCarota").gameObject.activeSelf);
        play.Run("press Alpha0");
        Assert.Equal(0, inventory.slot_selected);
        Assert.False(Play.Get<Transform>("SacchettoCarota").gameObject.activeSelf);
    }

    [Fact]
    public void SowingTakesASeedOfTheSelectedSlot_AndTheSquareSpadeLevelsTheBed()
    {
        var play = new Play("load Livello2");
        play.Work("Pala", true, "Megafono", "00", "01");
        // Clicking a dug plot with no slot selected leaves it in seme.
        play.Run("look Slot(Clone)00", "press Mouse0");
        Assert.Equal("seme", Plot("00").fase);
        play.Run("press Alpha1", "look Slot(Clone)00", "press Mouse0");
        Assert.Equal(("pala_quadra", "Carota"), (Plot("00").fase, Plot("00").pianta));
        var seeds = Play.Get<Transform>("Slot1").Find("n").GetComponent<Text>();
        // Sowing takes one seed, leaving 7 in the slot's n text.
        Assert.Equal("7", seeds.text);
        Assert.Equal(1, Play.Counter.n_seme);

        // With the count forced to 1, the next sowing empties the text to "" and resets
        // slot_selected to 0 within a 0.02 s step.
        seeds.text = "1";
        play.Run("look Slot(Clone)01", "press Mouse0", "wait 0.02");
        Assert.Equal("", seeds.text);
        Assert.Equal(0, Play.Get<InventoryManagement>("CanvasInventory").slot_selected);

        play.Work("PalaPuntaQuadra", true, "Aiutante", "00");
        // PalaPuntaQuadra moves the sown plot to annaffiatoio_1 and sets the height sample to
        // 0.08.
        Assert.Equal("annaffiatoio_1", Plot("00").fase);
        Assert.Equal(0.08f, Play.Height(480, 270));
        Assert.Equal(1, Play.Counter.n_palaquadra);
    }

    [Fact]
    public void TheCanWatersAndTheSprayTreatsPlotsInTheirPhase()
    {
        var play = new Play("load Livello3");
        // Insetticida does nothing on a plot in annaffiatoio_1.
        play.Work("Insetticida", true, "Megafono", "00");
        Assert.Equal("annaffiatoio_1", Plot("00").fase);
        play.Work("Annaffiatoio", false, "BookOpen", "00", "01");
        // Watering two plots counts 2 and leaves 00 in time_1.
        Assert.Equal(("time_1", 2), (Plot("00").fase, Play.Counter.n_annaffiatoio1));
        // After 2 s the plot waits in insetticida; holding the tool over it has no effect until
        // Mouse1 is pressed.
        play.Run("wait 2", "look Insetticida", "hold Mouse0", "look Slot(Clone)00", "wait 0.1");
        Assert.Equal("insetticida", Plot("00").fase);
        play.Run("press Mouse1", "look Aiutante", "release Mouse0");
        Assert.Equal(("time_2", 1), (Plot("00").fase, Play.Counter.n_insetticida));
        play.Run("wait 2");
        play.Work("Annaffiatoio", false, "Carriola", "00");
        // The second watering counts in n_annaffiatoio2 and moves the plot to time_3.
        Assert.Equal(("time_3", 1), (Plot("00").fase, Play.Counter.n_annaffiatoio2));
    }

    [Fact]
    public void TimedPhasesGrowThePlant_TheWormAndTheEagleCome()
    {
        var play = new Play("load Livello3");
        var plot = Plot("00");
        play.Work("Annaffiatoio", false, "Megafono", "00");
        play.Run("wait 2");
        // Once time_1 passes, one Carota child grows, and the Worm's worm_movement flag turns on
        // until the spray.
        Assert.Equal("insetticida", plot.fase);
        Assert.Equal(1, Plants(plot, "Carota"));
        Assert.True(plot.Worm.GetComponent<Animator>().GetBool("worm_movement"));
        play.Work("Insetticida", true, "BookOpen", "00");
        Assert.False(plot.Worm.GetComponent<Animator>().GetBool("worm_movement"));
        play.Run("wait 2");
        // After the spray and 2 s, the plot waits for its second watering with still one Carota.
        Assert.Equal("annaffiatoio_2", plot.fase);
        Assert.Equal(1, Plants(plot, "Carota"));
        // After the second watering and 2.5 s, the plot waits in spaventa_passeri, and Aquila is
        // active and nearer the plot than where it started.
        var eagle = Play.Get<Animator>("Aquila").transform;
        Vector3 start = eagle.position;
        play.Work("Annaffiatoio", false, "Aiutante", "00");
        play.Run("wait 2.5");
        Assert.Equal("spaventa_passeri", plot.fase);
        Assert.True(eagle.gameObject.activeSelf);
        Assert.True(Vector3.Distance(eagle.position, plot.transform.position) < Vector3.Distance(start, plot.transform.position));

        // Every flight lands and pecks, not only the first.
        play.Run("wait 8");
        Assert.True(eagle.GetComponent<Animator>().GetBool("aquila_becca"));
        // Moving 00 to time_4 by hand leaves no plot waiting, so Aquila is inactive 8 s later;
        // setting 01 to spaventa_passeri makes it peck again.
        plot.fase = "time_4";
        play.Run("wait 8");
        Assert.False(eagle.gameObject.activeSelf);
        Plot("01").fase = "spaventa_passeri";
        play.Run("wait 8");
        Assert.True(eagle.GetComponent<Animator>().GetBool("aquila_becca"));
    }

    [Fact]
    public void EachCambiaFaseMovesAPlotExactlyOnePhase()
    {
        // Fifteen phases in order; each call must move the plot from one to the next.
        string[] chain = { "tosaerba", "rastrello", "pala_1", "seme", "pala_quadra", "annaffiatoio_1", "time_1", "insetticida",
            "time_2", "annaffiatoio_2", "time_3", "spaventa_passeri", "time_4", "pala_2", "raccogli" };
        new Play("load Livello1");
        var plot = Plot("00");
        foreach (MonoBehaviour script in new MonoBehaviour[] { Play.Get<RaiseTerrain>("RaiseTerrain"), Play.Get<SemiManagement>("Sacchetti"), Play.Get<ManagePlant>("ManagePlant") })
            // ManagePlant works only from the first watering on.
            for (int i = script is ManagePlant ? 5 : 0; i < chain.Length - 1; i++)
            {
                plot.fase = chain[i];
                // Calls each script's private instance CambiaFase through reflection, with the
                // plot's GameObject, after setting fase by hand.
                script.GetType().GetMethod("CambiaFase", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(script, new object[] { plot.gameObject });
                Assert.Equal(chain[i + 1], plot.fase);
            }
    }

    [Fact]
    public void AFailureTimerFailsTheMissionOnlyIfThePlotStillWaits()
    {
        var play = new Play("load Livello3");
        var timers = Play.Get<TimeFailManage>("GestoreMissionFailed");
        var menu = Play.Get<AttivaMenu>("GestoreMenu");
        // Both timers start while 00 is in neither phase they wait for, so 1.1 s later the mission
        // has not failed.
        timers.StartTimeVermi(1, Plot("00").gameObject);
        timers.StartTimeAquila(1, Plot("00").gameObject);
        play.Run("wait 1.1");
        Assert.False(menu.mission_failed);
        timers.StartTimeVermi(1, Plot("00").gameObject);
        // With the plot moved into insetticida, the StartTimeVermi timer fails the mission, and
        // the dump mentions vermi.
        Plot("00").fase = "insetticida";
        play.Run("wait 1.1");
        Assert.True(menu.mission_failed);
        Assert.Contains("vermi", play.Run("show"));
    }

    [Fact]
    public void TheScarecrowShowsItsAreaWhileCarried_AndSetDownMovesWaitingPlotsOnce()
    {
        var play = new Play("load Livello3");
        Plot("00").fase = Plot("01").fase = "spaventa_passeri";
        var sphere = Play.Get<Transform>("Sphere").gameObject;
        Assert.False(sphere.activeSelf);
        // Carrying SpaventaPasseri shows Sphere but leaves the waiting plots in spaventa_passeri.
        play.Run("look SpaventaPasseri", "hold Mouse0");
        Assert.True(sphere.activeSelf);
        Assert.Equal("spaventa_passeri", Plot("00").fase);
        play.Run("look Slot(Clone)10", "release Mouse0", "wait 0.1");
        Assert.False(sphere.activeSelf);
        // Setting it down by 10 moves both waiting plots to time_4 and leaves 10 in
        // annaffiatoio_1; the count of 2 shows each plot was counted once.
        Assert.Equal(("time_4", "time_4", "annaffiatoio_1"), (Plot("00").fase, Plot("01").fase, Plot("10").fase));
        Assert.Equal(2, Play.Counter.n_spaventapasseri);
    }

    [Fact]
    public void DiggingAGrownPlotHarvestsItsProduce()
    {
        var play = new Play("load Livello4");
        var plot = Plot("00");
        // Livello4 plots start with a Carota child.
        Assert.Equal(1, Plants(plot, "Carota"));
        play.Work("Pala", true, "Megafono", "00");
        // Digging a grown plot moves it to raccogli, disables its BoxCollider, removes its Carota
        // and leaves one active Pianta in the scene, counted in n_pala2.
        Assert.Equal("raccogli", plot.fase);
        Assert.False(plot.GetComponent<BoxCollider>().enabled);
        Assert.Equal(0, Plants(plot, "Carota"));
        Assert.Single(Object.FindObjectsOfType<Pianta>(false));
        Assert.Equal(1, Play.Counter.n_pala2);

        Plot("01").GeneratePlant("Pomodoro", 4);
        // GeneratePlant asked for 4 Pomodoro must yield 4 or 5 active Pianta of that name.
        Assert.InRange(Object.FindObjectsOfType<Pianta>(false).Count(p => p.name == "Pomodoro"), 4, 5);
    }
}
