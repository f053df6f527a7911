/*
 * Tracks four tasks by comparing counters on a ContatoreSlotsLavorati component with
 * nslots_da_lavorare on every frame. When a counter reaches the target, its task is marked done
 * once: the win sound plays and the task's number prefix in its Text becomes "V)". While a task is
 * unfinished, a click on the Aiutante object plays that task's voice line and shows a help object.
 * This happens only for the first unfinished task in order, because that task sets
 * aiutante_selected until the click is released. With all four done, MissionCompleted writes the
 * completion texts after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


public class Livello3 : MonoBehaviour
{
    //variabile che si aggiorna quando un terreno è completamente lavorato
    public int nslots_da_lavorare;
    //prendo le variabili che dicono quanti slot sono già stati lavorati
    public GameObject CounterSlotsLavorati;
    private ContatoreSlotsLavorati Counter;

    //scritte missione
    public Text[] MissionText;
    public AudioSource[] voceAiutante;
    public AudioSource win;
    public GameObject Aiutante;
    public GameObject[] HelpSlots;
    private ObjectClicked aiutante;
    /// <summary>
    /// Allows one helper response per click. The first unfinished task to handle the click sets it,
    /// and it is cleared only when isClicked goes false.
    /// </summary>
    private bool aiutante_selected; //cosi se il giocatore lascia su il cursore "non crea casino"

    //quando la missione è completata
    public TMP_Text MissionTextComplete;
    public TMP_Text MissionInfoTextComplete;
    public GameObject MainMenu;
    private AttivaMenu MissionComplete;
    /// <summary>
    /// Once set, these flags never go back to false, even if a counter later drops below the
    /// target.
    /// </summary>
    private bool ok_annaffiatoio1;
    private bool ok_insetticida;
    private bool ok_annaffiatoio2;
    private bool ok_spaventapasseri;

    // Start is called before the first frame update
    void Start()
    {
        Counter = CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>();
        MissionComplete = MainMenu.GetComponent<AttivaMenu>();
        aiutante = Aiutante.GetComponent<ObjectClicked>();
    }

    void Update()
    {
        // Each task is checked on its own, so tasks may be completed in any order. Example: with
        // nslots_da_lavorare = 3, on the first frame n_annaffiatoio1 reaches 3, win plays and "1)
        // ..." becomes "V) ...".
        if(Counter.n_annaffiatoio1 >= nslots_da_lavorare)
        {
            if(!ok_annaffiatoio1)
            {
                ok_annaffiatoio1 = true;
                win.Play();
                MissionText[0].text = MissionText[0].text.Replace("1)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[0].Play();
            HelpSlots[0].SetActive(true);
            aiutante_selected = true;
        }
        if(Counter.n_insetticida >= nslots_da_lavorare)
        {
            if(!ok_insetticida)
            {
                ok_insetticida = true;
                win.Play();
                MissionText[1].text = MissionText[1].text.Replace("2)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[1].Play();
            HelpSlots[1].SetActive(true);
            aiutante_selected = true;
        }
        if(Counter.n_annaffiatoio2 >= nslots_da_lavorare)
        {
            if(!ok_annaffiatoio2)
            {
                ok_annaffiatoio2 = true;
                win.Play();
                MissionText[2].text = MissionText[2].text.Replace("3)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[2].Play();
            // The third task reuses HelpSlots[0], the same help object as the first.
            HelpSlots[0].SetActive(true);
            aiutante_selected = true;
        }
        if(Counter.n_spaventapasseri >= nslots_da_lavorare)
        {
            if(!ok_spaventapasseri)
            {
                ok_spaventapasseri = true;
                win.Play();
                MissionText[3].text = MissionText[3].text.Replace("4)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[3].Play();
            HelpSlots[2].SetActive(true);
            aiutante_selected = true;
        }

        //se la missione è completata
        if(ok_annaffiatoio1 && ok_insetticida && ok_annaffiatoio2 && ok_spaventapasseri)
        {
            // This condition stays true once met, so a new three-second coroutine starts on each
            // later frame, and each one writes the same texts.
            StartCoroutine(MissionCompleted(3f));
        }
        //deseleziono selezione aiutante
        if(!aiutante.isClicked && aiutante_selected)
        {
            aiutante_selected = false;
        }


    }

    IEnumerator MissionCompleted(float seconds){
        yield return new WaitForSeconds(seconds);
        MissionTextComplete.text = "-MISSION COMPLETE-";
        MissionInfoTextComplete.text = "Alla grande! Un paio di vermi e degli uccelli non ti hanno fermato!";
        // Completion is signalled by setting mission_failed on the AttivaMenu component to true,
        // after both texts are written.
        MissionComplete.mission_failed = true;
    }
}
