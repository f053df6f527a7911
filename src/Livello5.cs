/*
 * Tracks the six goals of a level every frame, using the slot-work counters and the delivery
 * counter, and gives hints through a helper character. Start caches the counter, the menu
 * component and the helper's ObjectClicked, and Update reads them every frame. Goals are checked
 * in a fixed order. Each goal plays the win sound and ticks its mission line once. While a goal is
 * unmet, its else-branch offers that goal's hint, and the aiutante_selected latch lets one helper
 * click trigger only the first such hint. When all six ok_ flags hold, MissionCompleted fills the
 * closing texts after a 3 second wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Livello5 : MonoBehaviour
{
    /// <summary>
    /// Value that each slot counter must reach for goals 2 to 6; goal 1 reads the delivery counter
    /// instead.
    /// </summary>
    public int nslots_da_lavorare;
    public GameObject CounterSlotsLavorati;
    ContatoreSlotsLavorati Counter;
    public GameObject ContatoreConsegna;
    public GameObject GestoreMissionFailed;
    /// <summary>
    /// Needs entries 0 to 5, one line per goal in order; voceAiutante needs the same six entries
    /// and HelpSlots needs entries 0 to 6.
    /// </summary>
    public Text[] MissionText;
    public AudioSource[] voceAiutante;
    public AudioSource win;
    public GameObject Aiutante;
    public GameObject[] HelpSlots;
    ObjectClicked aiutante;
    /// <summary>
    /// Set when a helper click has produced a hint and cleared only once isClicked is false again,
    /// so a click held over several frames plays one voice line, not one per frame.
    /// </summary>
    bool aiutante_selected = false;
    public TMP_Text MissionTextComplete;
    public TMP_Text MissionInfoTextComplete;
    public GameObject MainMenu;
    AttivaMenu MissionComplete;
    // dichiarazioni bool:
    bool ok_buy_rastrello = false;
    /// <summary>
    /// Each ok_ flag records that its goal was met once; nothing here resets it, so the sound and
    /// the text change happen a single time even if the counter later drops.
    /// </summary>
    bool ok_rastrello_pala_seme = false;
    bool ok_palaquadra_annaffia = false;
    bool ok_insetticida_annaffia = false;
    bool ok_spaventapasseri = false;
    bool ok_pala2 = false;
    // Start is called before the first frame update
    void Start()
    {
        Counter = CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>();
        MissionComplete = MainMenu.GetComponent<AttivaMenu>();
        aiutante = Aiutante.GetComponent<ObjectClicked>();
    }

    // Update is called once per frame
    void Update()
    {
        // Goal 1 holds while findObject reports true for Rastrello with argument 1; the component
        // is looked up again on every frame.
        if (ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().findObject("Rastrello", 1))
        {
            if (!ok_buy_rastrello)
            {
                ok_buy_rastrello = true;
                win.Play();
                // Swaps the number marker for V as the tick, so a line starting "1)" reads "V)";
                // Replace changes every "1)" in the text, not only the first.
                MissionText[0].text = MissionText[0].text.Replace("1)", "V)");
            }
        }
        else
        {
            // The hint branch tests the live condition rather than ok_buy_rastrello, so it depends
            // only on what findObject reports this frame.
            if (aiutante.isClicked && !aiutante_selected)
            {
                voceAiutante[0].Play();
                HelpSlots[0].SetActive(true);
                aiutante_selected = true;
            }
        }
        // Delivering anything other than Rastrello fails the mission through TimeFailManage; this
        // is checked on every frame, whatever the goal flags hold.
        if (ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().findOtherObjectExcept("Rastrello"))
        {
            GestoreMissionFailed.GetComponent<TimeFailManage>().MissionFailedCompra();
        }

        // Example: with nslots_da_lavorare = 4 and n_seme = 3 this branch fails. If goal 1's
        // branch did not already set the latch this frame, a click plays voceAiutante[1] and shows
        // HelpSlots 1 and 2.
        if (Counter.n_seme >= nslots_da_lavorare)
        {
            if (!ok_rastrello_pala_seme)
            {
                ok_rastrello_pala_seme = true;
                win.Play();
                MissionText[1].text = MissionText[1].text.Replace("2)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                voceAiutante[1].Play();
                HelpSlots[1].SetActive(true);
                HelpSlots[2].SetActive(true);
                aiutante_selected = true;
            }
        }        

        if (Counter.n_annaffiatoio1 >= nslots_da_lavorare)
        {
            if (!ok_palaquadra_annaffia)
            {
                ok_palaquadra_annaffia = true;
                win.Play();
                MissionText[2].text = MissionText[2].text.Replace("3)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                // HelpSlots[4] is also shown by the hint for goal 4.
                HelpSlots[3].SetActive(true);
                HelpSlots[4].SetActive(true);
                voceAiutante[2].Play();
                aiutante_selected = true;
            }
        } 

        if (Counter.n_annaffiatoio2 >= nslots_da_lavorare)
        {
            if (!ok_insetticida_annaffia)
            {
                ok_insetticida_annaffia = true;
                win.Play();
                MissionText[3].text = MissionText[3].text.Replace("4)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                HelpSlots[5].SetActive(true);
                HelpSlots[4].SetActive(true);
                voceAiutante[3].Play();
                aiutante_selected = true;
            }            
        } 

        if (Counter.n_spaventapasseri >= nslots_da_lavorare)
        {
           if (!ok_spaventapasseri)
            {
                ok_spaventapasseri = true;
                win.Play();
                MissionText[4].text = MissionText[4].text.Replace("5)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                // Only one slot is shown for this goal; HelpSlots[2] is reused by the hint for
                // goal 6.
                HelpSlots[6].SetActive(true);
                voceAiutante[4].Play();
                aiutante_selected = true;
            }            
        } 

        if (Counter.n_pala2 >= nslots_da_lavorare)
        {
            if (!ok_pala2)
            {
                ok_pala2 = true;
                win.Play();
                MissionText[5].text = MissionText[5].text.Replace("6)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                HelpSlots[2].SetActive(true);
                voceAiutante[5].Play();
                aiutante_selected = true;
            }
        }
        
        

        // All six flags are needed; the closing texts appear 3 seconds after this first holds.
        if (ok_buy_rastrello && ok_rastrello_pala_seme && ok_palaquadra_annaffia && ok_insetticida_annaffia && ok_spaventapasseri && ok_pala2)
        {
            StartCoroutine(MissionCompleted(3f));
        }
        // Clearing the latch here, after every goal has been checked, makes the next helper click
        // produce a new hint.
        if (!aiutante.isClicked && aiutante_selected)
        {
            aiutante_selected = false;
        }
    }

    /// <summary>
    /// Waits the given seconds, then writes the fixed closing texts and sets the menu flag.
    /// </summary>
    IEnumerator MissionCompleted(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        MissionTextComplete.text = "-MISSION COMPLETE-";
        MissionInfoTextComplete.text = "Te la sei cavata bene! Con pazienza hai portato a termine il compito";
        // The mission_failed field of AttivaMenu is the flag this level sets when it completes.
        MissionComplete.mission_failed = true;
    }
}
