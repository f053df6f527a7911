/*
 * Builds each scene's objects in code whenever Unity raises sceneLoaded. Build picks the menu, or
 * a farm for a name in the level table, and ignores any other scene. A farm follows one Level
 * entry, which sets the plots' starting phase and plant, the seeds in hand, the tool placed out of
 * reach, the produce laid out and the mission texts. Components are wired by assigning their
 * fields, using reflection for hint texts, one private field and the level script. Each clickable
 * object's action goes into Buttons, where Game finds and invokes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ValneTix.ModernMenu;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scenes as Unity's scene files hold them: the menu, and one farm for the Tutorial and
/// the six levels, each with its own script and starting state.
/// </summary>
public static class Scenes
{
    public const string Menu = "Menu";
    /// <summary>
    /// This order sets the order of the level buttons. Each name must also be a key of levels and
    /// the name of that level's script type.
    /// </summary>
    public static readonly string[] Levels = { "Tutorial", "Livello1", "Livello2", "Livello3", "Livello4", "Livello5", "Livello6" };

    /// <summary>What each UI button calls when clicked, as its OnClick list in the editor.</summary>
    public static readonly Dictionary<GameObject, Action> Buttons = new Dictionary<GameObject, Action>();

    /// <summary>The terrain's heightmap is an asset: it outlives the scenes.</summary>
    static readonly TerrainData terrainData = new TerrainData { heightmapResolution = 513, size = new Vector3(51.3f, 1, 51.3f) };

    /// <summary>
    /// Starting state of one farm. The defaults give empty fase and pianta, no seeds, no missions
    /// and marked tools. soldOutOfReach stays null, which matches no tool, so every tool is within
    /// reach.
    /// </summary>
    sealed class Level
    {
        /// <summary>
        /// fase and pianta go to the plot template, and soldOutOfReach names the one tool placed
        /// out of reach.
        /// </summary>
        public string fase = "", pianta = "", soldOutOfReach;
        /// <summary>
        /// numero becomes the plots' numero_livello, and produce is how many tomatoes start in the
        /// selling area.
        /// </summary>
        public int numero, produce;
        /// <summary>
        /// Passed to the shop panel as control_if_attrezzi_in_world.
        /// </summary>
        public bool markTools = true;
        /// <summary>
        /// seme and qta go unchanged to the inventory. Each level here that gives seeds gives one
        /// name and one count.
        /// </summary>
        public string[] seme = { };
        public int[] qta = { };
        /// <summary>
        /// One label per mission, named Missione1 upward, for the level script's MissionText.
        /// </summary>
        public string[] missions = { };
    }

    /// <summary>
    /// Keyed by scene name. Build ignores scenes not listed here, and Tutorial uses every default.
    /// </summary>
    static readonly Dictionary<string, Level> levels = new Dictionary<string, Level>
    {
        ["Tutorial"] = new Level(),
        ["Livello1"] = new Level { missions = new[] { "1) Taglia l'erba di 2 terreni", "2) Rastrella 2 terreni" } },
        ["Livello2"] = new Level
        {
            fase = "pala_1", seme = new[] { "Carota" }, qta = new[] { 8 },
            missions = new[] { "1) Vanga 2 terreni", "2) Semina 2 terreni", "3) Livella 2 terreni con la pala a punta quadra" }
        },
        ["Livello3"] = new Level
        {
            fase = "annaffiatoio_1", pianta = "Carota",
            missions = new[] { "1) Annaffia 2 terreni", "2) Spruzza l'insetticida su 2 terreni", "3) Annaffia di nuovo 2 terreni", "4) Proteggi 2 terreni con lo spaventapasseri" }
        },
        ["Livello4"] = new Level
        {
            fase = "pala_2", pianta = "Carota", numero = 4, markTools = false, soldOutOfReach = "Cassetta",
            missions = new[] { "1) Compra la cassetta", "2) Raccogli 2 terreni con la pala", "3) Metti 6 prodotti nella cassetta", "4) Vendi 6 prodotti" }
        },
        ["Livello5"] = new Level
        {
            fase = "rastrello", markTools = false, soldOutOfReach = "Rastrello", seme = new[] { "Pomodoro" }, qta = new[] { 8 },
            missions = new[] { "1) Compra il rastrello", "2) Rastrella, vanga e semina 2 terreni", "3) Livella e annaffia 2 terreni",
                "4) Spruzza l'insetticida e annaffia 2 terreni", "5) Proteggi 2 terreni con lo spaventapasseri", "6) Raccogli 2 terreni" }
        },
        ["Livello6"] = new Level
        {
            fase = "seme", produce = 6,
            missions = new[] { "1) Vendi 5 prodotti", "2) Ordina 16 semi di pomodoro", "3) Semina 14 terreni", "4) Raccogli 2 terreni", "5) Vendi altri 10 prodotti" }
        },
    };

    /// <summary>
    /// One tutorial page per entry, Pannello0 to Pannello17, and only the first page gets a
    /// commands button.
    /// </summary>
    static readonly string[] tutorialSteps =
    {
        "Benvenuto nella fattoria! Clicca sull'aiutante quando hai finito ogni passo.",
        "Muoviti con W, A, S, D.", "Corri tenendo premuto Shift.", "Premi F.", "Premi Q per vedere i terreni da lavorare.",
        "Taglia l'erba con il tosaerba.", "Rastrella i terreni.", "Vanga i terreni con la pala.", "Apri l'inventario con I.",
        "Compra un pacco di semi di carota dal libro e ritiralo dal corriere.", "Semina le carote.",
        "Livella i terreni con la pala a punta quadra.", "Annaffia i terreni.", "Spruzza l'insetticida.", "Annaffia di nuovo.",
        "Metti lo spaventapasseri vicino ai terreni.", "Raccogli con la pala.", "Porta i prodotti nell'area vendita e usa il megafono.",
    };

    /// <summary>
    /// Runs for every loaded scene, so the objects are built anew on each load.
    /// </summary>
    public static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == Menu) BuildMenu();
        else if (levels.ContainsKey(scene.name)) BuildFarm(scene.name, levels[scene.name]);
    }

    /// <summary>
    /// The menu scene holds only the camera with MainMenu, one button per level, the volume objects
    /// and a visible cursor.
    /// </summary>
    static void BuildMenu()
    {
        var menu = Obj("CameraMenu");
        menu.AddComponent<Camera>();
        menu.AddComponent<MainMenu>();
        LevelButtons(menu.transform);
        Volumes();
        Obj("Cursore").AddComponent<ActivateCursor>().visible = true;
    }

    /// <summary>
    /// foreach gives each pass its own level and links, so every closure loads its own level. The
    /// Btn_ name is what Game.Load looks for.
    /// </summary>
    static void LevelButtons(Transform menu)
    {
        foreach (var level in Levels)
        {
            var links = Button("Btn_" + level, menu).AddComponent<ExtraLinks>();
            Buttons[links.gameObject] = () => links.LoadLevel(level);
        }
    }

    /// <summary>
    /// Each volume object carries an AudioSource beside its checker, and Game.Pref calls
    /// UpdateVolume on the checkers.
    /// </summary>
    static void Volumes()
    {
        var music = Obj("Musica");
        music.AddComponent<AudioSource>();
        music.AddComponent<CheckMusicVolume>();
        var effects = Obj("Effetti");
        effects.AddComponent<AudioSource>();
        effects.AddComponent<CheckSFXVolume>();
    }

    /// <summary>
    /// Builds one farm from top to bottom. Unity runs Awake inside AddComponent on an active
    /// object, but Start only before the component's first update. The fields assigned after each
    /// AddComponent are therefore in place by Start, though not during Awake.
    /// </summary>
    static void BuildFarm(string name, Level level)
    {
        Volumes();

        // Every farm's Terrain points at the one static TerrainData, so height edits land in that
        // shared asset rather than in the scene.
        var terrain = Obj("Terrain").AddComponent<Terrain>();
        terrain.terrainData = terrainData;
        terrain.gameObject.AddComponent<ResetTerrain>().Terrain = terrain;

        // One counter object of each kind. counterSlots goes to the scarecrow, seed bag, plants,
        // digger, grass and level script, so they all share one count.
        var counterSlots = Obj("ContatoreSlotsLavorati");
        counterSlots.AddComponent<ContatoreSlotsLavorati>();
        var counterDelivered = Obj("ContatoreOggettiConsegnati");
        counterDelivered.AddComponent<ContatoreOggettiConsegnati>();
        var counterBought = Obj("ContatoreProdottiComprati");
        counterBought.AddComponent<ContatoreProdottiComprati>();

        // The player, its camera and what hangs from them.
        var player = Obj("FirstPerson-AIO", null, 44, 0.1f, 20);
        // The player stands at (44, 0.1, 20) in a 0.5 by 1.8 by 0.5 box. The camera is its child,
        // so PosDestination and DestinationPianta move with the view.
        Body(player, 0.5f, 1.8f, 0.5f);
        player.AddComponent<FirstPersonAIO>();
        var steps = player.AddComponent<SoundFirstPerson>();
        steps.walk = player.AddComponent<AudioSource>();
        steps.run = player.AddComponent<AudioSource>();
        var camera = Obj("Camera", player.transform);
        // The MainCamera tag makes this the camera that Camera.main returns.
        camera.tag = "MainCamera";
        var playerCamera = camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        // Every tool's TakeObject gets this point as the place where a held tool goes.
        var hold = Obj("PosDestination", camera.transform, 0, -0.3f, 0.8f).transform;
        Obj("DestinationPianta", camera.transform, 0, -0.5f, 0.8f);

        var gestoreMenu = Obj("GestoreMenu");
        // The farm starts with the cursor hidden, unlike the menu.
        gestoreMenu.AddComponent<ActivateCursor>().visible = false;
        var failed = Obj("GestoreMissionFailed").AddComponent<TimeFailManage>();
        failed.MainMenuMissionFailed = gestoreMenu;

        // Tools.
        GameObject Tool(string toolName, float x, bool outOfReach = false)
        {
            // Tools sit in a row at z 30, with x from 38 to 45. The tool named by soldOutOfReach
            // goes to z 5 instead.
            var tool = Obj(toolName, null, x, 0.5f, outOfReach ? 5 : 30);
            Body(tool, 0.3f, 0.3f, 0.3f);
            tool.AddComponent<TakeObject>().posDestination = hold;
            tool.AddComponent<Interactable>();
            tool.AddComponent<ObjectClicked>();
            tool.AddComponent<CheckOutOfWorld>();
            return tool;
        }
        // Adds a Particelle child holding a ParticleSystem, a ParticlesActivator and the
        // activator's sound.
        ParticlesActivator Particles(GameObject tool)
        {
            var particles = Obj("Particelle", tool.transform);
            particles.AddComponent<ParticleSystem>();
            var activator = particles.AddComponent<ParticlesActivator>();
            activator.sound = particles.AddComponent<AudioSource>();
            return activator;
        }
        var pala = Tool("Pala", 40);
        var palaQuadra = Tool("PalaPuntaQuadra", 41);
        var rastrello = Tool("Rastrello", 42, level.soldOutOfReach == "Rastrello");
        var tosaerba = Tool("Tosaerba", 43);
        Particles(tosaerba);
        var annaffiatoio = Tool("Annaffiatoio", 44);
        var waterParticles = Particles(annaffiatoio);
        var insetticida = Tool("Insetticida", 45);
        var sprayParticles = Particles(insetticida);
        sprayParticles.grilletto_insetticida = Obj("Grilletto", insetticida.transform);
        var spaventaPasseri = Tool("SpaventaPasseri", 40);
        // Moved off the row, because x 40 at z 30 is already the spade's place.
        spaventaPasseri.transform.position = new Vector3(40, 0.5f, 33);
        var scarecrow = spaventaPasseri.AddComponent<SpaventaPasseriManagement>();
        scarecrow.sphere = Obj("Sphere", spaventaPasseri.transform);
        scarecrow.CounterSlotsLavorati = counterSlots;
        var carriola = Tool("Carriola", 38);
        // Only the wheelbarrow is marked as a vehicle.
        carriola.GetComponent<TakeObject>().isVehicle = true;
        Particles(carriola);
        foreach (var wheel in new[] { "RuotaSinistra", "RuotaDestra" })
            Obj(wheel, carriola.transform).AddComponent<WheelRotation>().axis_rotation = "x";
        var cassetta = Tool("Cassetta", 39, level.soldOutOfReach == "Cassetta");
        // The box's trigger child, handed to the level script as ContenitoreCassetta.
        var contenitore = Obj("Contenitore", cassetta.transform, 0, -0.6f, -0.2f);
        contenitore.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.6f, 0.6f);
        contenitore.GetComponent<BoxCollider>().isTrigger = true;
        // This order becomes the inventory's ObjTwoHands.
        var tools = new[] { pala, palaQuadra, rastrello, tosaerba, annaffiatoio, insetticida, spaventaPasseri, carriola, cassetta };

        // Inventory and money.
        var inventoryCanvas = Obj("CanvasInventory");
        inventoryCanvas.AddComponent<Canvas>();
        var inventory = inventoryCanvas.AddComponent<InventoryManagement>();
        // Four slots, Slot1 to Slot4, each with an Image and empty name and n labels.
        // SemiManagement is bound to these same Text components below.
        inventory.Slots = Enumerable.Range(1, 4).Select(i =>
        {
            var slot = Obj("Slot" + i, inventoryCanvas.transform);
            slot.AddComponent<Image>();
            Label("name", slot.transform, "");
            Label("n", slot.transform, "");
            return slot;
        }).ToArray();
        // The sprite names match the plant names Carota and Pomodoro used by the shop and the
        // produce.
        inventory.sprites = new[] { new Sprite { name = "Carota" }, new Sprite { name = "Pomodoro" } };
        inventory.Inventory_Panel = inventoryCanvas;
        inventory.ObjTwoHands = tools;
        inventory.seme = level.seme;
        inventory.qta = level.qta;
        // The inventory and the shop both start showing 50€.
        var money = Label("MoneyTextInventory", inventoryCanvas.transform, "50€");

        var seedBag = Obj("Sacchetti", camera.transform, 0, -0.3f, 0.5f);
        // Package order, carrot then tomato, matches the sprite order.
        inventory.packages = new[] { Obj("SacchettoCarota", seedBag.transform), Obj("SacchettoPomodoro", seedBag.transform) };
        var sow = seedBag.AddComponent<SemiManagement>();
        seedBag.AddComponent<AudioSource>();
        // Found by child name, so Slot1's labels become name1 and quantita1, and so on up to
        // Slot4.
        var seedNames = inventory.Slots.Select(s => s.transform.Find("name").GetComponent<Text>()).ToArray();
        var seedCounts = inventory.Slots.Select(s => s.transform.Find("n").GetComponent<Text>()).ToArray();
        (sow.name1, sow.name2, sow.name3, sow.name4) = (seedNames[0], seedNames[1], seedNames[2], seedNames[3]);
        (sow.quantita1, sow.quantita2, sow.quantita3, sow.quantita4) = (seedCounts[0], seedCounts[1], seedCounts[2], seedCounts[3]);
        sow.CanvasInventory = inventoryCanvas;
        sow.ParticlesSeme = Obj("ParticelleSemi", seedBag.transform);
        sow.ParticlesSeme.AddComponent<ParticleSystem>();
        sow.CounterSlotsLavorati = counterSlots;

        // Hints and the scripts that look through the player's camera.
        var hud = Obj("Canvas");
        var pointer = Obj("ObjectToClick", player.transform).AddComponent<ObjectToClick>();
        pointer.camera = camera;
        // Each first item must be a public field of ObjectToClick, and it also names the label.
        // The label's GameObject, under the HUD Canvas, is what gets stored.
        foreach (var (field, hint) in new[]
        {
            ("TextRightMouse", "Raccogli il prodotto"), ("TextShop", "Clicca per aprire il negozio"),
            ("TextPala", "Vanga con la pala (tasto destro)"), ("TextPalaQuadra", "Livella con la pala a punta quadra (tasto destro)"),
            ("TextRastrello", "Rastrella (tasto destro)"), ("TextSeme", "Scegli un seme e clicca per seminare"),
            ("TextAnnaffiatoio", "Annaffia il terreno"), ("TextInsetticida", "Spruzza l'insetticida (tasto destro)"),
            ("TextSpaventaPasseri", "Metti lo spaventapasseri"), ("TextTime", "Aspetta che la pianta cresca"),
            ("TextLeftMouse", "Tasto sinistro per prendere"), ("TextTosaerba", "Taglia l'erba con il tosaerba"),
        })
            typeof(ObjectToClick).GetField(field).SetValue(pointer, Label(field, hud.transform, hint).gameObject);

        var plants = Obj("ManagePlant", player.transform).AddComponent<ManagePlant>();
        // ManagePlant gets the same particle objects that the watering can and the sprayer carry.
        plants.Annaffiatoio_particles = waterParticles.gameObject;
        plants.Insetticida_particles = sprayParticles.gameObject;
        plants.CounterSlotsLavorati = counterSlots;

        var digger = Obj("RaiseTerrain", player.transform);
        digger.AddComponent<ParticleSystem>();
        digger.AddComponent<AudioSource>();
        // The digger edits the shared terrain from a starting height of 0.1 and is given the
        // spade, the square spade and the rake.
        var raise = digger.AddComponent<RaiseTerrain>();
        raise.terr = terrain;
        raise.initial_height = 0.1f;
        raise.CounterSlotsLavorati = counterSlots;
        (raise.Pala, raise.PalaQuadra, raise.Rastrello) = (pala, palaQuadra, rastrello);

        // Growth stages of each plant the shop sells; stage 4 is the produce.
        var prefabs = Obj("Prefabs");
        // The inactive parent keeps every stage object hidden and its scripts from running, so
        // they serve only as templates.
        prefabs.SetActive(false);
        var stages = new List<GameObject>();
        // stages ends as Carota1 to Carota4 and then Pomodoro1 to Pomodoro4, so FasiCrescita holds
        // eight objects in that order.
        foreach (var (plant, price) in new[] { ("Carota", 2f), ("Pomodoro", 3f) })
            for (int stage = 1; stage <= 4; stage++)
            {
                var prefab = Obj(plant + stage, prefabs.transform);
                stages.Add(prefab);
                // Only stage 4, the produce, gets Pianta with its name and price, TakeObject and a
                // body.
                if (stage < 4) continue;
                var produce = prefab.AddComponent<Pianta>();
                produce.nome = plant;
                produce.prezzo = price;
                prefab.AddComponent<TakeObject>();
                // A box 1.8 high centred 0.9 below the pivot spans y from -1.8 to 0, so it lies
                // wholly under the object's origin.
                Body(prefab, 0.3f, 1.8f, 0.3f).center = new Vector3(0, -0.9f, 0);
            }

        // The farm: a grid of plots copied from the Slot template.
        var farm = Obj("TerrainFarmCenterNordEst", null, 48.09f, 0, 27);
        // ArrayTerrainFarm is given the Slot template below, and the grid of plots is built from
        // it.
        var grid = farm.AddComponent<ArrayTerrainFarm>();
        var eagle = farm.AddComponent<AquilaManagement>();
        eagle.sound_volo = farm.AddComponent<AudioSource>();
        Obj("Aquila", farm.transform, 0, 5, 5).AddComponent<Animator>();
        var slot = Obj("Slot", farm.transform, 0, 0.5f, 0);
        grid.Slot = slot;
        // Every plot starts from the level's fase, pianta and numero, with 2 for each of the four
        // times.
        var plot = slot.AddComponent<LevelableTerrain>();
        (plot.fase, plot.pianta, plot.numero_livello) = (level.fase, level.pianta, level.numero);
        (plot.time_1, plot.time_2, plot.time_3, plot.time_4) = (2, 2, 2, 2);
        plot.FasiCrescita = stages.ToArray();
        plot.GestoreMissionFailed = failed.gameObject;
        slot.AddComponent<ObjectClicked>();
        slot.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.2f, 0.7f);
        var grass = Obj("GrassSlot", slot.transform);
        grass.AddComponent<GrassManagement>().CounterSlotsLavorati = counterSlots;
        grass.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.7f, 0.6f);
        // A trigger box 0.7 high centred at 0.15 spans y from -0.2 to 0.5 around the grass.
        grass.GetComponent<BoxCollider>().center = new Vector3(0, 0.15f, 0);
        grass.GetComponent<BoxCollider>().isTrigger = true;
        grass.AddComponent<AudioSource>();
        Obj("Particelle", grass.transform).AddComponent<ParticleSystem>();
        // SlotHelpInfo gets the tools and the inventory, plus a CubeSlot child with a Renderer.
        var help = slot.AddComponent<SlotHelpInfo>();
        (help.Pala, help.PalaQuadra, help.Rastrello, help.Tosaerba) = (pala, palaQuadra, rastrello, tosaerba);
        (help.SpaventaPasseri, help.Annaffiatoio, help.Insetticida, help.Inventory) = (spaventaPasseri, annaffiatoio, insetticida, inventoryCanvas);
        help.CubeSlot = Obj("CubeSlot", slot.transform);
        help.CubeSlot.AddComponent<Renderer>();
        plot.Worm = Obj("Worm", slot.transform);
        plot.Worm.AddComponent<Animator>();

        // The shop: the book, its camera and the panel.
        var shopCanvas = Obj("CanvasShop");
        shopCanvas.AddComponent<Canvas>();
        var panel = Obj("MainPanelShop", shopCanvas.transform);
        var shopMoney = Label("Denaro", panel.transform, "50€");
        // Seed rows, carrot at 5€ and tomato at 8€, each with Nome, Prezzo and a Qta label
        // starting at 0. A click runs AddProduct.
        var seedRows = new[] { ("Carota", 5f), ("Pomodoro", 8f) }.Select(row =>
        {
            var button = Button(row.Item1, panel.transform);
            Label("Nome", button.transform, row.Item1);
            Label("Prezzo", button.transform, row.Item2 + "€");
            var add = button.AddComponent<ButtonText>();
            (add.quantityText, add.valueProduct, add.moneyText) = (Label("Qta", button.transform, "0"), row.Item2, shopMoney);
            Buttons[button] = add.AddProduct;
            return add;
        }).ToArray();
        // Tool rows in the order rake, box, scarecrow, which is also the order of the courier's
        // ListaAttrezzi. Stato starts as +.
        var toolRows = new[] { ("Rastrello", 20f), ("Cassetta", 10f), ("Spaventa-", 30f) }.Select(row =>
        {
            var button = Button(row.Item1, panel.transform);
            var add = button.AddComponent<ButtonTextAttrezzi>();
            (add.valueProduct, add.moneyText) = (row.Item2, shopMoney);
            Label("Nome", button.transform, row.Item1);
            Label("Prezzo", button.transform, row.Item2 + "€");
            add.checkText = Label("Stato", button.transform, "+");
            Buttons[button] = add.AddProduct;
            return add;
        }).ToArray();
        // Reads one named child label per row, in row order, so index i is the same product in
        // every array built from it.
        Text[] RowTexts(IEnumerable<MonoBehaviour> rows, string child) => rows.Select(r => r.transform.Find(child).GetComponent<Text>()).ToArray();
        var shopPanel = panel.AddComponent<ShopInitialPanel>();
        (shopPanel.moneyTextInventory, shopPanel.moneyTextShop, shopPanel.control_if_attrezzi_in_world) = (money, shopMoney, level.markTools);
        shopPanel.textAttrezzi = RowTexts(toolRows, "Nome");
        shopPanel.textAttrezziQuantity = RowTexts(toolRows, "Stato");
        shopPanel.textPianteQuantity = RowTexts(seedRows, "Qta");

        var tractor = Obj("Trattore", null, 30, 1, 30);
        tractor.AddComponent<BoxCollider>();
        tractor.AddComponent<Animator>();
        var trip = tractor.AddComponent<TrattoreAnimation>();
        (trip.sound_trattore, trip.sound_clacson) = (tractor.AddComponent<AudioSource>(), tractor.AddComponent<AudioSource>());
        trip.wheelAnimator = Obj("Ruote", tractor.transform);
        trip.wheelAnimator.AddComponent<Animator>();
        (trip.portone_entrata, trip.portone_uscita) = (Obj("PortoneEntrata"), Obj("PortoneUscita"));
        var courier = tractor.AddComponent<CorriereManagement>();
        (courier.CanvasInventory, courier.camera, courier.ContatoreConsegna) = (inventoryCanvas, camera, counterDelivered);
        // Same order as toolRows.
        courier.ListaAttrezzi = new[] { rastrello, cassetta, spaventaPasseri };

        var confirm = Button("Conferma", panel.transform);
        var confirmShop = confirm.AddComponent<ConfirmShop>();
        (confirmShop.moneyShopText, confirmShop.moneyInventoryText) = (shopMoney, money);
        (confirmShop.TextPiante, confirmShop.nPiante) = (RowTexts(seedRows, "Nome"), RowTexts(seedRows, "Qta"));
        (confirmShop.TextAttrezzi, confirmShop.nAttrezzi) = (RowTexts(toolRows, "Nome"), RowTexts(toolRows, "Stato"));
        (confirmShop.CanvasInventory, confirmShop.TrattoreCorriere) = (inventoryCanvas, tractor);
        // Confirm and Reset each get their own ResetShop, told apart by confirmButton.
        ResetShop Reset(GameObject button, bool confirmButton)
        {
            var reset = button.AddComponent<ResetShop>();
            (reset.moneyTextInventory, reset.moneyTextShop, reset.confirmButton) = (money, shopMoney, confirmButton);
            (reset.textQuantity, reset.textAttrezzi) = (RowTexts(seedRows, "Qta"), RowTexts(toolRows, "Stato"));
            return reset;
        }
        var afterConfirm = Reset(confirm, true);
        // The purchase is confirmed first and the panel reset afterwards. Both steps are given the
        // same Qta and Stato labels.
        Buttons[confirm] = () => { confirmShop.confirmShop(); afterConfirm.resetPanelShop(); };
        var resetButton = Button("Reset", panel.transform);
        Buttons[resetButton] = Reset(resetButton, false).resetPanelShop;
        var close = Button("Chiudi", panel.transform).AddComponent<CloseWindow>();
        close.Panel = panel;
        Buttons[close.gameObject] = close.closePanel;

        // CameraBook is given both cameras, the player, the tractor and the shop panel.
        var bookCamera = Obj("CameraLibro", null, 40, 1, 35).AddComponent<Camera>();
        bookCamera.gameObject.AddComponent<Animator>();
        bookCamera.gameObject.AddComponent<AudioListener>();
        var book = Obj("BookOpen", null, 40, 0.5f, 36);
        book.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        book.AddComponent<Shoppable>();
        book.AddComponent<ObjectClicked>();
        var bookView = book.AddComponent<CameraBook>();
        (bookView.MainCamera, bookView.BookCamera, bookView.FirstPerson) = (playerCamera, bookCamera, player);
        (bookView.Corriere, bookView.PanelShop) = (tractor, panel);
        (bookView.SoundOpen, bookView.SoundClose) = (book.AddComponent<AudioSource>(), book.AddComponent<AudioSource>());

        // Selling: the area, the megaphone and the customer.
        var area = Obj("AreaVendita", null, 36, 0.5f, 24);
        // A 2 by 2 by 2 trigger centred at (36, 0.5, 24) covers x from 35 to 37 and z from 23 to
        // 25.
        area.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        area.GetComponent<BoxCollider>().isTrigger = true;
        area.AddComponent<AreaVendita>();
        area.AddComponent<SellManagement>();
        var megafono = Obj("Megafono", null, 33, 0.5f, 24);
        megafono.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        megafono.AddComponent<Interactable>();
        megafono.AddComponent<ObjectClicked>();
        var customer = Obj("Cliente", null, 36, 0.5f, 16);
        var buyer = customer.AddComponent<CharacterNavControllerBuy>();
        customer.AddComponent<Animator>();
        Obj("Corpo", customer.transform).AddComponent<SkinnedMeshRenderer>();
        // _targetFeedback is private, so reflection sets it to a marker two units short of the
        // selling area.
        typeof(CharacterNavControllerBuy).GetField("_targetFeedback", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(buyer, Obj("TargetCliente", null, 36, 0.5f, 22));
        (buyer.SoundBuy, buyer.SoundPartenzaVendita, buyer.SoundGrazie) = (customer.AddComponent<AudioSource>(), customer.AddComponent<AudioSource>(), customer.AddComponent<AudioSource>());
        (buyer.SoundTerminato, buyer.moneySound) = (customer.AddComponent<AudioSource>(), customer.AddComponent<AudioSource>());
        (buyer.AreaVendita, buyer.camera, buyer.ContatoreComprati) = (area, camera, counterBought);
        // Tomatoes are laid out three to a row. With produce 6, x is 35.5, 35.9 and 36.3 at z
        // 24.2, then again at z 24.7, all inside the selling area. Each copy is renamed Pomodoro,
        // dropping the (Clone) suffix. Being a root object, each copy is active even though its
        // template's parent is not.
        for (int i = 0; i < level.produce; i++)
            Object.Instantiate(stages.Single(s => s.name == "Pomodoro4"), new Vector3(35.5f + i % 3 * 0.4f, 0.5f, 24.2f + i / 3 * 0.5f), Quaternion.identity).name = "Pomodoro";

        // Menus: pause, mission ended, and their buttons.
        var cameraMenu = Obj("CameraMenu");
        cameraMenu.AddComponent<Camera>();
        cameraMenu.AddComponent<MainMenu>();
        // The pause menu has its own level buttons, so Game.Load works in a farm while that menu
        // is showing.
        LevelButtons(cameraMenu.transform);
        var resume = Button("Btn_Resume", cameraMenu.transform);
        var showPlayer = resume.AddComponent<OpenWindow>();
        showPlayer.PanelToOpen = player;
        var hideMenu = resume.AddComponent<CloseWindowTutorial>();
        (hideMenu.Panel, hideMenu.FirstPerson) = (cameraMenu, player);
        // Resume shows the player first and then hides the menu.
        Buttons[resume] = () => { showPlayer.openPanel(); hideMenu.closePanel(); };
        // The pause and failure screens both start hidden.
        cameraMenu.SetActive(false);
        var cameraFailed = Obj("CameraMissionFailed");
        cameraFailed.AddComponent<Camera>();
        var title = Obj("Titolo", cameraFailed.transform).AddComponent<TMP_Text>();
        title.text = "-MISSION FAILED-";
        var message = Obj("Messaggio", cameraFailed.transform).AddComponent<TMP_Text>();
        // The failure manager writes into the same message label that the level script gets as
        // MissionInfoTextComplete.
        failed.TextMissionFailed = message;
        var menuScript = gestoreMenu.AddComponent<AttivaMenu>();
        (menuScript.CameraMenu, menuScript.FirstPerson, menuScript.CameraMissionFailed, menuScript.Btn_Resume) = (cameraMenu, player, cameraFailed, resume);
        // Btn_Menu sits under the hidden failure screen, so Game.Click finds it only once that
        // screen is active.
        Buttons[Button("Btn_Menu", cameraFailed.transform)] = menuScript.ReturnMenu;
        cameraFailed.SetActive(false);

        // The level's own script, its helper, texts, voices and help slots.
        var levelObject = Obj(name);
        // The level script's type is the scene's name in Assembly-CSharp.
        var script = levelObject.AddComponent(Type.GetType(name + ", Assembly-CSharp"));
        var aiutante = Obj("Aiutante", null, 42, 0.5f, 36);
        aiutante.AddComponent<BoxCollider>().size = new Vector3(0.4f, 1, 0.4f);
        aiutante.AddComponent<Interactable>();
        aiutante.AddComponent<ObjectClicked>();
        var missions = Obj("Missione");
        var helpSlots = Obj("Aiuti");
        // Values are keyed by field name, and only public fields of the script with a matching
        // name are set, so each value must fit its field's type. ContatoreVendita and
        // ContatoreComprati both get the buy counter.
        var wiring = new Dictionary<string, object>
        {
            ["nslots_da_lavorare"] = 2, ["CounterSlotsLavorati"] = counterSlots, ["ContatoreConsegna"] = counterDelivered,
            ["ContatoreVendita"] = counterBought, ["ContatoreComprati"] = counterBought, ["GestoreMissionFailed"] = failed.gameObject,
            ["ContenitoreCassetta"] = contenitore, ["MainMenu"] = gestoreMenu, ["Aiutante"] = aiutante, ["FirstPerson"] = player,
            ["win"] = levelObject.AddComponent<AudioSource>(), ["MissionTextComplete"] = title, ["MissionInfoTextComplete"] = message,
            ["voceAiutante"] = Enumerable.Range(0, 6).Select(_ => levelObject.AddComponent<AudioSource>()).ToArray(),
            ["HelpSlots"] = Enumerable.Range(1, 7).Select(i => { var h = Obj("HelpSlot" + i, helpSlots.transform); h.SetActive(false); return h; }).ToArray(),
            ["MissionText"] = level.missions.Select((m, i) => Label("Missione" + (i + 1), missions.transform, m)).ToArray(),
        };
        // Only the Tutorial adds the panel container and its pages to the wiring.
        if (name == "Tutorial")
        {
            var tutorialCanvas = Obj("CanvasTutorial");
            var container = Obj("PanelTutorial", tutorialCanvas.transform);
            wiring["PanelTutorial"] = container;
            wiring["TutorialPanels"] = tutorialSteps.Select((step, i) =>
            {
                var page = Obj("Pannello" + i, container.transform);
                var text = Label("Testo", page.transform, step).gameObject;
                // The first page also gets a hidden commands label and a Btn_Comandi button, which
                // opens the commands and closes the step text.
                if (i == 0)
                {
                    var commands = Label("Comandi", page.transform, "Tasto sinistro: prendi e clicca. Tasto destro: usa l'attrezzo. Esc: menu.").gameObject;
                    commands.SetActive(false);
                    var open = Button("Btn_Comandi", page.transform).AddComponent<OpenWindow>();
                    (open.PanelToOpen, open.PanelToClose) = (commands, text);
                    Buttons[open.gameObject] = open.openPanel;
                }
                // Every page's close button is named ChiudiTutorial. Game.Click takes the first
                // active one, which belongs to whichever page is showing.
                var closePage = Button("ChiudiTutorial", page.transform).AddComponent<CloseWindowTutorial>();
                (closePage.Panel, closePage.FirstPerson) = (page, player);
                Buttons[closePage.gameObject] = closePage.closePanel;
                // Pages start hidden.
                page.SetActive(false);
                return page;
            }).ToArray();
        }
        // Runs after the tutorial entries are added, so the script receives those too.
        foreach (var field in script.GetType().GetFields())
            if (wiring.TryGetValue(field.Name, out var value)) field.SetValue(script, value);
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x, y and z are relative to the parent, or
        // world coordinates when the parent is null.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Adds a Rigidbody and a sized BoxCollider, and returns the collider so a caller can move its
    /// centre.
    /// </summary>
    static BoxCollider Body(GameObject go, float x, float y, float z)
    {
        go.AddComponent<Rigidbody>();
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        return box;
    }

    /// <summary>
    /// A UI Text on its own child object, named as given.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// No UI Button component is added, so a click reaches its action only through Buttons. The
    /// child label shows the object's name.
    /// </summary>
    static GameObject Button(string name, Transform parent)
    {
        var button = Obj(name, parent);
        button.AddComponent<Image>();
        Label("Text", button.transform, name);
        return button;
    }
}
