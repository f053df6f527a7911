/*
 * Keeps a row of seed slots on a UI canvas, and each slot's state lives only in its Image and its
 * child Texts "name" and "n": an empty "n" text marks a free slot, "0" marks a used-up one, and
 * any other value is a shown quantity. Start clears every slot, loads the seme and qta pairs into
 * the first slots and caches the TakeObject of each hand object. Each frame, Update toggles the
 * canvas with I, clears slots showing "0", and maps keys 0 to 4 to selecting a slot. Selecting a
 * slot highlights it and activates the matching package object. While any hand reports in_use, the
 * panel is kept closed and the selection is dropped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InventoryManagement : MonoBehaviour
{

    /// <summary>
    /// Update reads indexes 0 to 3 through the number keys, so at least four slots are needed. Each
    /// slot needs an Image and child Texts named "name" and "n".
    /// </summary>
    public GameObject[] Slots;
    /// <summary>
    /// FillSlotElement matches these by sprite name against the seed type it is given.
    /// </summary>
    public Sprite[] sprites;
    /// <summary>
    /// DeselectSlots deactivates all of them, and SelectSlot turns on at most one, looked up by
    /// exact object name.
    /// </summary>
    public GameObject[] packages;
    public GameObject Inventory_Panel;
    public GameObject[] ObjTwoHands;
    /// <summary>
    /// Start builds this from ObjTwoHands in the same order and length. ControlIfObjTwoHands
    /// indexes it by ObjTwoHands.Length, so it must not be called before Start.
    /// </summary>
    TakeObject[] two_hands;

    public int slot_selected; //0->nessuno selezionato; 1,2,3,4->slot selezionato corrispondente

    public string[] seme;  //contiene i nomi dei semi
    /// <summary>
    /// Paired by index with seme, so it must hold at least seme.Length values, and seme may not be
    /// longer than Slots.
    /// </summary>
    public int[] qta;  //contiene le quantità dei relativi semi
    private bool isOpenInventory; //flag di attivazione menu inventario
    void Start()
    {
        // Hides the canvas first so the panel starts closed and isOpenInventory agrees with it.
        OpenInventory(false);
        //riempio gli slot vuoti
        for (int i = 0; i < Slots.Length; i++)
        {
            // Clearing runs before filling, so slots beyond seme.Length end up free, with "" as
            // their count.
            FillSlotEmpty(Slots[i]);
        }
        for(int i = 0; i < seme.Length; i++)
        {
            FillSlotElement(Slots[i], seme[i], qta[i]); //riempio gli slot con semi
        }

        //prendo gli script componenti la mano giusta (in macchina ne serve solo 1 ma weh)
        two_hands = new TakeObject[ObjTwoHands.Length];
        for(int i = 0; i < ObjTwoHands.Length; i++)
        {
            two_hands[i] = ObjTwoHands[i].GetComponent<TakeObject>();
        }

    }

    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            if (isOpenInventory)
            {
                OpenInventory(false);
            }
            else
            {
                // The panel opens only when no hand is in use. Opening also removes the highlight
                // and packages, but slot_selected keeps its value.
                if (!ControlIfObjTwoHands())
                {
                    OpenInventory(true);
                    DeselectSlots(Slots);
                }
            }
        }
        
        //caso in cui si apre l'inventario e afferro un oggetto
        if (isOpenInventory && ControlIfObjTwoHands())
        {
            // Picking something up while the panel is open closes it on the same frame.
            OpenInventory(false);
        }



        //do il via all'aggiornamento dell'inventario
        AggiornaInventario();

        //gestione selezione degli slot

        if ((Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1)) && Slots[0].transform.Find("n").GetComponent<Text>().text != "" && !ControlIfObjTwoHands())
        {
            // Slot keys are one-based: key 1 selects Slots[0]. A slot whose count text is "" can't
            // be selected, and no slot can be selected while a hand is in use.
            slot_selected = 1;  
            // Deselecting first leaves only the newly chosen slot highlighted and only its package
            // active.
            DeselectSlots(Slots);
            SelectSlot(Slots[0]);
            OpenInventory(false);
        }
        if ((Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2)) && Slots[1].transform.Find("n").GetComponent<Text>().text != "" && !ControlIfObjTwoHands())
        {
            slot_selected = 2;
            DeselectSlots(Slots);
            SelectSlot(Slots[1]);
            OpenInventory(false);
        }
        if ((Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Alpha3)) && Slots[2].transform.Find("n").GetComponent<Text>().text != "" && !ControlIfObjTwoHands())
        {
            slot_selected = 3;
            DeselectSlots(Slots);
            SelectSlot(Slots[2]);
            OpenInventory(false);
        }
        if ((Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Alpha4)) && Slots[3].transform.Find("n").GetComponent<Text>().text != "" && !ControlIfObjTwoHands())
        {
            slot_selected = 4;
            DeselectSlots(Slots);
            SelectSlot(Slots[3]);
            OpenInventory(false);
        }
        //deseleziono slot
        if (Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Alpha0) || ControlIfObjTwoHands())
        {
            // Runs on every frame a hand is in use, so the selection and packages stay cleared for
            // as long as something is held.
            slot_selected = 0;
            DeselectSlots(Slots);
        }
    }

    void OpenInventory(bool open)
    {
        // Only the Canvas component is toggled; the panel object itself stays active.
        Inventory_Panel.GetComponent<Canvas>().enabled = open;
        isOpenInventory = open;
    }
    bool ControlIfObjTwoHands()
    {
        for (int i = 0; i < ObjTwoHands.Length; i++)
        {
            // Returns true as soon as any hand reports in_use, and false when none does or
            // ObjTwoHands is empty.
            if (two_hands[i].in_use)
            {
                return true;
            }
        }
        return false;
    }

    void AggiornaInventario()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            // A count of "0" turns the slot back into a free one, which also clears any selection
            // through FillSlotEmpty.
            if(Slots[i].transform.Find("n").GetComponent<Text>().text == "0") //riempio lo slot con vuoto
            {
                FillSlotEmpty(Slots[i]);
            }
        }
        
    }

    void FillSlotEmpty(GameObject Slot)
    {
        //aggiorno sprite e colore
        Image image = Slot.GetComponent<Image>();
        image.sprite = null; //cancello sprite
        // Alpha 0.5 is the unselected look; the RGB values are kept.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0.5f); //agggiorno la trasparenza

        //cancello le scritte
        Text name = Slot.transform.Find("name").GetComponent<Text>(); 
        Text n = Slot.transform.Find("n").GetComponent<Text>();
        name.text = "";
        n.text = "";

        // Clearing any one slot resets the whole selection, not just that slot's.
        DeselectSlots(Slots);
        slot_selected = 0;
    }

    void FillSlotElement(GameObject Slot, string tipo, int qta)
    {
        //provo ad aggiornare semini
        Image image = Slot.GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0.5f); //agggiorno la trasparenza

        for (int i = 0; i < sprites.Length; i++)
        {
            // Uses the first sprite whose name equals tipo. With no match, the slot keeps whatever
            // sprite it had.
            if(tipo == sprites[i].name) //aggiorno sprite
            {
                image.sprite = sprites[i];
                break;
            }
        }

        //metto scritte etc
        Text name = Slot.transform.Find("name").GetComponent<Text>(); 
        Text n = Slot.transform.Find("n").GetComponent<Text>();
        name.text = tipo;
        // The quantity is kept only as text, and it is compared as a string, so "0" and "" are the
        // special values.
        n.text = qta.ToString();
    }
    void DeselectSlots(GameObject[] slots)
    {
        foreach (var item in slots)
        {
            Image image = item.GetComponent<Image>();
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0.5f);
        }
        //disattivo i pacchetti
        for(int i = 0; i < packages.Length; i++)
        {
            packages[i].SetActive(false);
        }
    }

    void SelectSlot(GameObject Slot)
    {
        //cambio trasparenza immagine
        Image image = Slot.GetComponent<Image>();
        // Alpha 0.9 marks the selected slot.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0.9f);
        //attivo il sacchetto selezionato
        if (image.sprite != null)
        {
            // Sprite names map to package names that don't all follow one pattern: for example,
            // "Asparagi" activates "SacchettoAsparago". A sprite outside this list activates
            // nothing.
            if(image.sprite.name == "Carota")
                FindAndActiveSacchetto("SacchettoCarota");
            if(image.sprite.name == "Asparagi")
                FindAndActiveSacchetto("SacchettoAsparago");
            if(image.sprite.name == "Pomodoro")
                FindAndActiveSacchetto("SacchettoPomodoro");       
            if(image.sprite.name == "Insalata")
                FindAndActiveSacchetto("SacchettoInsalata");      
            if(image.sprite.name == "Mais")
                FindAndActiveSacchetto("SacchettoMais");     
            if(image.sprite.name == "Grano")
                FindAndActiveSacchetto("SacchettoGrano");      
            if(image.sprite.name == "Cannabis")
                FindAndActiveSacchetto("SacchettoCannabis");      
            if(image.sprite.name == "Carciofo")
                FindAndActiveSacchetto("SacchettoCarciofo");     
            if(image.sprite.name == "Girasole")
                FindAndActiveSacchetto("SacchettoGirasole");    
            if(image.sprite.name == "Patata")
                FindAndActiveSacchetto("SacchettoPatata");       
            if(image.sprite.name == "Piselli")
                FindAndActiveSacchetto("SacchettoPiselli");       
            if(image.sprite.name == "Rapa")
                FindAndActiveSacchetto("SacchettoRapa");      
            if(image.sprite.name == "Zucchero")
                FindAndActiveSacchetto("SacchettoZucchero");     
        }

    }

    void FindAndActiveSacchetto(string name)
    {
        for(int i = 0; i < packages.Length; i++)
        {
            if(packages[i].name == name) //attivo sacchetto
            {
                // Only the first package with that name is activated.
                packages[i].SetActive(true);
                break;
            }
        }
    }

    public void FindAndInsertSlot(string tipo, int qta){
        for(int i = 0; i < Slots.Length; i++)
        {
            // Takes the first slot with an empty count. A slot showing "0" is skipped until Update
            // clears it, and if no slot is free the item is not stored.
            if(Slots[i].transform.Find("n").GetComponent<Text>().text == "") //riempio lo slot
            {
                FillSlotElement(Slots[i], tipo, qta);
                break;
            }
        }
    }
    
    
    
}
