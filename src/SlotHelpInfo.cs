/*
 * Shows or hides a highlight cube on one terrain slot. The script reads the LevelableTerrain on
 * its own object and switches the CubeSlot renderer on or off. Each frame Update checks whether
 * the player holds any of the seven tools or has an inventory slot selected. With something in
 * hand, Q toggles info_press, and the cube lights only when the slot's phase matches that item.
 * With empty hands, Q toggles all_slots_press, and the cube lights whatever the phase; the two
 * flags keep their values while the other mode is active.
 */
using UnityEngine;

public class SlotHelpInfo : MonoBehaviour
{
    //----------------- Object -----------------
    public GameObject Pala;
    public GameObject PalaQuadra;
    public GameObject Rastrello;
    public GameObject Tosaerba;  
    public GameObject SpaventaPasseri;
    public GameObject Annaffiatoio;
    public GameObject Insetticida;
    public GameObject CubeSlot;
    public GameObject Inventory;

    private TakeObject rastrello;
    private TakeObject pala;
    private TakeObject pala_quadra;
    private TakeObject tosaerba;
    private TakeObject spaventa_passeri;
    private TakeObject annaffiatoio;
    private TakeObject insetticida;

    private InventoryManagement inventory;

    //-------------TERRENO-----------
    private LevelableTerrain slot;
    private Renderer slot_render;

    /// <summary>
    /// Flipped by Q only while something is in hand; it stays true after the item is put down, so
    /// the match highlight comes back when a tool is picked up again.
    /// </summary>
    private bool info_press = false;
    /// <summary>
    /// Flipped by Q only with no tool in use and slot_selected equal to 0.
    /// </summary>
    private bool all_slots_press = false;

    void Start()
    {
        rastrello = Rastrello.GetComponent<TakeObject>();
        pala_quadra = PalaQuadra.GetComponent<TakeObject>();
        pala = Pala.GetComponent<TakeObject>();
        tosaerba = Tosaerba.GetComponent<TakeObject>();
        spaventa_passeri = SpaventaPasseri.GetComponent<TakeObject>();
        annaffiatoio = Annaffiatoio.GetComponent<TakeObject>();
        insetticida = Insetticida.GetComponent<TakeObject>();
        inventory = Inventory.GetComponent<InventoryManagement>();

        slot = gameObject.GetComponent<LevelableTerrain>();
        slot_render = CubeSlot.GetComponent<Renderer>();

        // Starts hidden, so no highlight shows before the first Q press.
        DisattivaInfo();
    }

    // Update is called once per frame
    void Update()
    {
        //--------pressione tasto---------
        if (Input.GetKeyDown(KeyCode.Q) && !info_press){
            // This held-item test repeats in four places: any tool with in_use set, or a nonzero
            // inventory slot, counts as holding something.
            if(pala.in_use || pala_quadra.in_use || rastrello.in_use || tosaerba.in_use || spaventa_passeri.in_use || annaffiatoio.in_use || insetticida.in_use || inventory.slot_selected != 0){
                info_press = true;
            }
        }else if(Input.GetKeyDown(KeyCode.Q) && info_press){
            if(pala.in_use || pala_quadra.in_use || rastrello.in_use || tosaerba.in_use || spaventa_passeri.in_use || annaffiatoio.in_use || insetticida.in_use || inventory.slot_selected != 0){
                info_press = false;
            }
        }

        if(info_press){
            if(pala.in_use || pala_quadra.in_use || rastrello.in_use || tosaerba.in_use || spaventa_passeri.in_use || annaffiatoio.in_use || insetticida.in_use || inventory.slot_selected != 0){
                AttivaInfoInBaseOggetto();
            }
        }
        if(!info_press){
            if(pala.in_use || pala_quadra.in_use || rastrello.in_use || tosaerba.in_use || spaventa_passeri.in_use || annaffiatoio.in_use || insetticida.in_use || inventory.slot_selected != 0){
                DisattivaInfo();
            }
        }

        // This condition is the exact negation of the held-item test, so one Q press flips only
        // one of the two flags.
        if (Input.GetKeyDown(KeyCode.Q) && !all_slots_press && !pala.in_use && !pala_quadra.in_use && !rastrello.in_use && !tosaerba.in_use && !spaventa_passeri.in_use && !annaffiatoio.in_use && !insetticida.in_use && inventory.slot_selected == 0){
            all_slots_press = true;
        }else if(Input.GetKeyDown(KeyCode.Q) && all_slots_press && !pala.in_use && !pala_quadra.in_use && !rastrello.in_use && !tosaerba.in_use && !spaventa_passeri.in_use && !annaffiatoio.in_use && !insetticida.in_use && inventory.slot_selected == 0){
            all_slots_press = false;
        }

        // Lights the cube with no phase check; while an item is held this block and the next are
        // skipped, so the tool-specific result set above stands.
        if(all_slots_press && !pala.in_use && !pala_quadra.in_use && !rastrello.in_use && !tosaerba.in_use && !spaventa_passeri.in_use && !annaffiatoio.in_use && !insetticida.in_use && inventory.slot_selected == 0){
            AttivaInfo();
        }

        if(!all_slots_press && !pala.in_use && !pala_quadra.in_use && !rastrello.in_use && !tosaerba.in_use && !spaventa_passeri.in_use && !annaffiatoio.in_use && !insetticida.in_use && inventory.slot_selected == 0){
            DisattivaInfo();
        }
    }

    //------------- Funzioni ---------------

    void AttivaInfoInBaseOggetto()
    {
        // Each check below can set trovato and none clears it, so one match is enough. Example:
        // with the spade in use and phase "pala_2", the cube shows.
        bool trovato = false;
        if (pala.in_use) {
            // The spade matches two phases; the other tools match one each, except the watering
            // can.
            if (slot.fase == "pala_1" || slot.fase == "pala_2")
            {
                trovato = true;
            }
        }
        if (pala_quadra.in_use && slot.fase == "pala_quadra")
        {
            trovato = true;
        }
        if (rastrello.in_use && slot.fase == "rastrello")
        {
            trovato = true;
        }
        if (tosaerba.in_use && slot.fase == "tosaerba")
        {
            trovato = true;
        }
        if(spaventa_passeri.in_use && slot.fase == "spaventa_passeri")
        {
            trovato = true;
        }
        if(annaffiatoio.in_use) {
            if (slot.fase == "annaffiatoio_1" || slot.fase == "annaffiatoio_2")
            {
                trovato = true;
            }
        }
        if (insetticida.in_use && slot.fase == "insetticida")
        {
            trovato = true;
        }
        // A nonzero slot_selected stands for a held seed, matched against the "seme" phase.
        if (inventory.slot_selected != 0 && slot.fase == "seme")
        {
            trovato = true;
        }
        // The renderer is written on every call, so the cube also turns off once the slot's phase
        // moves past the held tool's step.
        if (trovato)
        {
            slot_render.enabled = true;
        }
        else
        {
            slot_render.enabled = false;
        }
    }

    void DisattivaInfo()
    {
        slot_render.enabled = false;
    }

    void AttivaInfo()
    {
        slot_render.enabled = true;
    }
}
