/*
 * End-to-end xUnit checks of the shop book, courier tractor, customer sale and crate pickup in a
 * Unity scene, driven by string commands passed to Play and read back through scene components and
 * UI texts. Each case builds a fresh Play with a scene load and setup steps, then uses Run to
 * advance and asserts what the scene shows in between. Panel and Row re-read the shop panel on
 * every access, so they always show the current UI, not a cached copy. CustomerBody supplies the
 * renderer lookup used to see whether the customer is shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Looked up again on each use, so activeSelf reflects the panel's state at the moment of the
    /// assertion.
    /// </summary>
    static GameObject Panel => Play.Get<ShopInitialPanel>("MainPanelShop").gameObject;
    /// <summary>
    /// Finds the named row under the panel, then the named text child inside it; a missing child
    /// makes Find return null and the chain throw.
    /// </summary>
    static string Row(string row, string text) => Panel.transform.Find(row).Find(text).GetComponent<Text>().text;

    [Fact]
    public void TheBookOpensTheShop_WhoseButtonsChooseResetConfirmAndClose()
    {
        var play = new Play("load Livello4", "look BookOpen", "press Mouse0");
        var player = Play.Get<FirstPersonAIO>("FirstPerson-AIO");
        // Opening the book hides the player and switches to the book camera, but the panel only
        // shows after the two-second wait below.
        Assert.False(player.gameObject.activeSelf);
        Assert.True(Play.Get<Camera>("CameraLibro").enabled);
        Assert.False(Panel.activeSelf);
        play.Run("wait 2");
        Assert.True(Panel.activeSelf);
        Assert.Equal("50€", Play.Text("Denaro"));

        // Starting from 50€, the five clicks leave 20€; Reset below must restore both the row
        // states and the full 50€.
        play.Run("click Carota", "click Carota", "click Rastrello", "click Rastrello", "click Spaventa-");
        Assert.Equal(("2", "v", "+", "20€"), (Row("Carota", "Qta"), Row("Rastrello", "Stato"), Row("Spaventa-", "Stato"), Play.Text("Denaro")));
        play.Run("click Reset");
        Assert.Equal(("0", "+", "50€"), (Row("Carota", "Qta"), Row("Rastrello", "Stato"), Play.Text("Denaro")));

        // After the reset, the Cassetta alone costs 10: 50€ becomes 40€ in both the shop and the
        // inventory, and its row turns to "/".
        play.Run("click Cassetta", "click Conferma");
        Assert.Equal(("/", "40€", "40€"), (Row("Cassetta", "Stato"), Play.Text("Denaro"), Play.Text("MoneyTextInventory")));
        Assert.False(Play.Get<TrattoreAnimation>("Trattore").can_buy);

        // Closing reverses the opening: panel hidden, player active and unpaused, main camera
        // enabled.
        play.Run("click Chiudi", "wait 2");
        Assert.False(Panel.activeSelf);
        Assert.True(player.gameObject.activeSelf);
        Assert.False(player.controllerPauseState);
        Assert.True(Play.Get<Camera>("Camera").enabled);
    }

    [Fact]
    public void TheMoneyNeverGoesBelowZero_AndPacksAreQueuedByEight()
    {
        var play = new Play("load Livello6", "look BookOpen", "press Mouse0", "wait 2");
        // On Livello6 those three rows already show "/" before anything is bought.
        Assert.Equal(("/", "/", "/"), (Row("Rastrello", "Stato"), Row("Cassetta", "Stato"), Row("Spaventa-", "Stato")));
        play.Run(Enumerable.Repeat("click Pomodoro", 7).ToArray());
        // Six Pomodoro packs cost 48€ of the 50€ and leave 2€, so the seventh click is refused
        // rather than taking the money below zero.
        Assert.Equal(("6", "2€"), (Row("Pomodoro", "Qta"), Play.Text("Denaro")));
        play.Run("click Conferma", "click Chiudi", "wait 32", "look Trattore", "press Mouse0");
        // The six queued packs arrive as 6 × 8 = 48 items in the first slot.
        Assert.Equal("48", Play.Get<Transform>("Slot1").Find("n").GetComponent<Text>().text);
    }

    [Fact]
    public void TheCourierWaitsThenHandsOverOncePerTrip_AndComesBack()
    {
        var play = new Play("load Livello4", "look BookOpen", "press Mouse0", "wait 2", "click Carota", "click Cassetta", "click Conferma", "click Chiudi", "wait 2");
        var counter = Play.Get<ContatoreOggettiConsegnati>("ContatoreOggettiConsegnati");
        var tractor = Play.Get<TrattoreAnimation>("Trattore");
        play.Run("look Trattore", "press Mouse0");
        // Pressing the tractor before the 28-second wait hands nothing over.
        Assert.Equal(0, counter.n_consegnati);
        play.Run("wait 28");
        Assert.True(tractor.wait_to_take);
        play.Run("look Trattore", "press Mouse0");
        // One press delivers both items bought, Carota and Cassetta, at once; a second press a
        // second later adds nothing.
        Assert.Equal(2, counter.n_consegnati);
        Assert.Equal(("Carota", "8"), (Play.Text("name"), Play.Text("n")));
        var crate = Play.Get<TakeObject>("Cassetta").transform.position;
        // The delivered crate is placed at x 30, z 28.
        Assert.Equal((30f, 28f), (crate.x, crate.z));
        play.Run("wait 1", "look Trattore", "press Mouse0");
        Assert.Equal(2, counter.n_consegnati);
        play.Run("wait 30");
        Assert.True(tractor.can_buy);

        // Deliveries past the first 20 are logged too, and the courier goes back.
        play = new Play("load Livello1");
        counter = Play.Get<ContatoreOggettiConsegnati>("ContatoreOggettiConsegnati");
        // Fills the log with 20 entries so the Pomodoro purchase is the 21st and must still be
        // counted and found.
        for (int i = 0; i < 20; i++) counter.addConsegnato("Carota", 8);
        play.Buy("Pomodoro");
        Assert.Equal(21, counter.n_consegnati);
        Assert.True(counter.findObject("Pomodoro", 8));
        play.Run("wait 30");
        Assert.True(Play.Get<TrattoreAnimation>("Trattore").can_buy);
    }

    [Fact]
    public void TheCustomerComesOnlyForProduceInTheArea_BuysSomeAndGoesBack()
    {
        var play = new Play("load Livello1");
        var customer = Play.Get<CharacterNavControllerBuy>("Cliente");
        Vector3 home = customer.transform.position;
        // On Livello1 the megaphone does not call the customer, who stays at the starting
        // position.
        play.Run("look Megafono", "press Mouse0", "wait 0.5");
        Assert.False(customer.can_buy);
        Assert.Equal(home, customer.transform.position);

        play = new Play("load Livello6", "wait 0.1");
        customer = Play.Get<CharacterNavControllerBuy>("Cliente");
        var area = Play.Get<AreaVendita>("AreaVendita");
        Assert.Equal(6, area.prodotti_da_vendere);
        // Dragging one Pomodoro out of the sale area lowers the count from 6 to 5.
        play.Run("look Pomodoro", "hold Mouse0", "look Megafono", "release Mouse0");
        Assert.Equal(5, area.prodotti_da_vendere);
        play.Run("look Megafono", "press Mouse0", "wait 1");
        Assert.True(customer.can_buy);
        Assert.True(customer.GetComponentInChildrenRenderer().enabled);
        play.Run("wait 3");
        int bought = Play.Get<ContatoreProdottiComprati>("ContatoreProdottiComprati").n_comprati;
        Assert.InRange(bought, 1, 3);
        Assert.Equal(5 - bought, area.prodotti_da_vendere);
        // Each sale adds 3€ to the 50€; with two sales the inventory shows 56€ and the area keeps
        // 3 products.
        Assert.Equal(50 + 3 * bought + "€", Play.Text("MoneyTextInventory"));
        Assert.Equal(home, customer.transform.position);
        Assert.False(customer.GetComponentInChildrenRenderer().enabled);

        // Two neighbours that leave the sale together both leave the list.
        var sale = Play.Get<SellManagement>("AreaVendita");
        // plants and n_plants are not public, so they are read through reflection.
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        var plants = (GameObject[])typeof(SellManagement).GetField("plants", flags).GetValue(sale);
        plants[0].GetComponent<Pianta>().stato = plants[1].GetComponent<Pianta>().stato = "in_contenitore";
        sale.CancelPlantNotToSell();
        int listed = (int)typeof(SellManagement).GetField("n_plants", flags).GetValue(sale);
        // Of the 5 − bought plants still listed, the two changed to "in_contenitore" are dropped,
        // leaving 3 − bought, all still "in_vendita".
        Assert.Equal(3 - bought, listed);
        Assert.All(plants.Take(listed), p => Assert.Equal("in_vendita", p.GetComponent<Pianta>().stato));
    }

    [Fact]
    public void ProduceCarriedIntoTheCrateBecomesItsChild_AndLeavesWhenTakenOut()
    {
        var play = new Play("load Livello6", "look Pomodoro", "hold Mouse0", "look Cassetta");
        // Exactly one Pianta may be held; Single throws if none or several are in use.
        var produce = Object.FindObjectsOfType<Pianta>(false).Single(p => p.GetComponent<TakeObject>().in_use);
        Assert.Equal(("Contenitore", "in_contenitore"), (produce.transform.parent.name, produce.stato));
        // Walking away with W takes the produce out of the crate, clearing its parent and
        // resetting its state.
        play.Run("hold W", "wait 0.5", "release W");
        Assert.Null(produce.transform.parent);
        Assert.Equal("raccogli", produce.stato);
    }

    [Fact]
    public void AToolHeldBelowTheWorldComesBackAtHeightThree()
    {
        var play = new Play("load Livello1");
        // Places the Pala below the terrain, so picking it up must move it back to y = 3.
        play.Work("Pala", false, "Terrain");
        play.Run("look Pala", "hold Mouse0", "wait 0.1");
        Assert.Equal(3f, Play.Get<TakeObject>("Pala").transform.position.y);
    }
}

static class CustomerBody
{
    /// <summary>
    /// Returns the renderer of the customer's "Corpo" child, whose enabled flag tells whether the
    /// customer is shown.
    /// </summary>
    public static Renderer GetComponentInChildrenRenderer(this Component customer) => customer.transform.Find("Corpo").GetComponent<Renderer>();
}
