using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// Level 1 goals: enough plots done with each tool. The helper's voice hint plays for the first
/// unmet goal.
/// </summary>
public class Livello1 : MonoBehaviour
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
    private bool aiutante_selected; //cosi se il giocatore lascia su il cursore "non crea casino"

    //quando la missione è completata
    public TMP_Text MissionTextComplete;
    public TMP_Text MissionInfoTextComplete;
    public GameObject MainMenu;
    private AttivaMenu MissionComplete;
    private bool ok_tosaerba;
    private bool ok_rastrello;

    // Start is called before the first frame update
    void Start()
    {
        Counter = CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>();
        MissionComplete = MainMenu.GetComponent<AttivaMenu>();
        aiutante = Aiutante.GetComponent<ObjectClicked>();
    }

    void Update()
    {
        // Once counted as met, a goal stays met even if the counter later drops.
        if(Counter.n_tosaerba >= nslots_da_lavorare)
        {
            if(!ok_tosaerba)
            {
                ok_tosaerba = true;
                win.Play();
                // "1)" becomes "V)" to mark the goal done; the text must contain "1)".
                MissionText[0].text = MissionText[0].text.Replace("1)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[0].Play();
            HelpSlots[0].SetActive(true);
            aiutante_selected = true;
        }
        if(Counter.n_rastrello >= nslots_da_lavorare)
        {
            if(!ok_rastrello)
            {
                ok_rastrello = true;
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
        //se la missione è completata
        if(ok_rastrello && ok_tosaerba)
        {
            // Runs on every frame once both goals are met.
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
        MissionInfoTextComplete.text = "La tua prima esperienza da farmer. Sei stato bravo, ma... è solo l'inizio!";
        // The completion screen is shown through AttivaMenu's mission_failed flag.
        MissionComplete.mission_failed = true;
    }
}
