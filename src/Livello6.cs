/*
 * Runs the five goals of a level that mixes buying, tomato delivery and field work, polling the
 * purchase counter, the delivery counter and the slot counters every frame. Each goal plays the
 * win sound and ticks its mission line once. While a goal is unmet, it offers a helper voice line,
 * and aiutante_selected lets one click trigger only the first unmet goal in order. Any delivery
 * other than Pomodoro fails the mission. Once every flag holds, MissionCompleted fills the closing
 * texts after 3 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Livello6 : MonoBehaviour
{   
    /// <summary>
    /// Used only by the pala2 goal here; the other goals use fixed values or other counters.
    /// </summary>
    public int nslots_da_lavorare;
    public GameObject CounterSlotsLavorati;
    ContatoreSlotsLavorati Counter;
    public GameObject ContatoreConsegna;
    public GameObject ContatoreVendita;
    public GameObject GestoreMissionFailed;
    /// <summary>
    /// Needs entries 0 to 4, one per goal; voceAiutante needs the same five and HelpSlots only
    /// entries 0 and 1.
    /// </summary>
    public Text[] MissionText;
    public AudioSource[] voceAiutante;
    public AudioSource win;
    public GameObject Aiutante;
    public GameObject[] HelpSlots;
    ObjectClicked aiutante;
    bool aiutante_selected = false;
    public TMP_Text MissionTextComplete;
    public TMP_Text MissionInfoTextComplete;
    public GameObject MainMenu;
    AttivaMenu MissionComplete;
    // dichiarazione bool:
    bool ok_buy_1 = false;
    bool ok_ordina_semi = false;
    bool ok_seme = false;
    bool ok_pala2 = false;
    bool ok_buy_2 = false;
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
        // Goal 1 needs at least 5 purchases as counted by ContatoreProdottiComprati.
        if (ContatoreVendita.GetComponent<ContatoreProdottiComprati>().n_comprati >= 5)
        {
            if (!ok_buy_1)
            {
                ok_buy_1 = true;
                win.Play();
                MissionText[0].text = MissionText[0].text.Replace("1)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                voceAiutante[0].Play();
                HelpSlots[0].SetActive(true);
                aiutante_selected = true;
            }
        }

        // Goal 2 holds while findObject reports true for Pomodoro with argument 16.
        if (ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().findObject("Pomodoro", 16))
        {
            if (!ok_ordina_semi)
            {
                ok_ordina_semi = true;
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
                aiutante_selected = true;
            }
        }
        // Any delivery other than Pomodoro calls the mission-failed routine, checked on every
        // frame.
        if (ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().findOtherObjectExcept("Pomodoro"))
        {
            GestoreMissionFailed.GetComponent<TimeFailManage>().MissionFailedCompra();
        }

        // The seed goal uses a fixed 14 rather than nslots_da_lavorare.
        if (Counter.n_seme >= 14)
        {
            if (!ok_seme)
            {
                ok_seme = true;
                win.Play();
                MissionText[2].text = MissionText[2].text.Replace("3)", "V)");
            }
        }
        else
        {
           // This goal and the two after it only play a voice line and show no help slot.
           if (aiutante.isClicked && !aiutante_selected)
            {
                voceAiutante[2].Play();
                aiutante_selected = true;
            }
        }
        
        if (Counter.n_pala2 >= nslots_da_lavorare)
        {
            if (!ok_pala2)
            {
                ok_pala2 = true;
                win.Play();
                MissionText[3].text = MissionText[3].text.Replace("4)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                voceAiutante[3].Play();
                aiutante_selected = true;
            }
        }  

        // Counts purchases beyond the first 5, so goal 5 needs n_comprati of at least 15: 14 gives
        // 9 and fails, while 15 gives 10 and passes.
        if (ContatoreVendita.GetComponent<ContatoreProdottiComprati>().n_comprati - 5 >= 10)
        {
            if (!ok_buy_2)
            {
                ok_buy_2 = true;
                win.Play();
                MissionText[4].text = MissionText[4].text.Replace("5)", "V)");
            }
        }
        else
        {
            if (aiutante.isClicked && !aiutante_selected)
            {
                voceAiutante[4].Play();
                aiutante_selected = true;
            }
        }
        
        // All five flags are needed before the closing texts are scheduled.
        if (ok_buy_1 && ok_ordina_semi && ok_seme && ok_pala2 && ok_buy_2)
        {
            StartCoroutine(MissionCompleted(3f));
        }
        // Clears the latch once the helper is no longer clicked, so the next click can play a
        // hint.
        if (!aiutante.isClicked && aiutante_selected)
        {
            aiutante_selected = false;
        }
    }

    /// <summary>
    /// After the delay, writes the closing texts and sets the mission_failed flag on AttivaMenu.
    /// </summary>
    IEnumerator MissionCompleted(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        MissionTextComplete.text = "-MISSION COMPLETE-";
        MissionInfoTextComplete.text = "Sei un vero farmer! La coltivazione e la vendita sono il tuo punto forte";
        MissionComplete.mission_failed = true;
    }
}
