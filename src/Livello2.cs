using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Level 2: digging, seeding and square-spade goals, with the same hint logic as level 1.
/// </summary>
public class Livello2 : MonoBehaviour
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
    private bool ok_pala1;
    private bool ok_semi;
    private bool ok_palaquadra;

    // Start is called before the first frame update
    void Start()
    {
        Counter = CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>();
        MissionComplete = MainMenu.GetComponent<AttivaMenu>();
        aiutante = Aiutante.GetComponent<ObjectClicked>();
    }

    void Update()
    {
        // Goals are checked in order, and only the first unmet one plays its hint on a click.
        if(Counter.n_pala1 >= nslots_da_lavorare)
        {
            if(!ok_pala1)
            {
                ok_pala1 = true;
                win.Play();
                // The text must contain "1)" for the mark to change.
                MissionText[0].text = MissionText[0].text.Replace("1)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[0].Play();
            HelpSlots[0].SetActive(true);
            aiutante_selected = true;
        }
        if(Counter.n_seme >= nslots_da_lavorare)
        {
            if(!ok_semi)
            {
                ok_semi = true;
                win.Play();
                MissionText[1].text = MissionText[1].text.Replace("2)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            // The seed hint plays audio only; no help slot is shown.
            voceAiutante[1].Play();
            aiutante_selected = true;
        }
        if(Counter.n_palaquadra >= nslots_da_lavorare)
        {
            if(!ok_palaquadra)
            {
                ok_palaquadra = true;
                win.Play();
                MissionText[2].text = MissionText[2].text.Replace("3)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[2].Play();
            // The third goal uses HelpSlots[1] because the seed goal uses none.
            HelpSlots[1].SetActive(true);
            aiutante_selected = true;
        }

        //se la missione è completata
        if(ok_pala1 && ok_semi && ok_palaquadra)
        {
            // Runs on every frame once all three goals are met.
            StartCoroutine(MissionCompleted(3f));
        }
        //deseleziono selezione aiutante
        if(!aiutante.isClicked && aiutante_selected)
        {
            // Resets only after release, so one click gives one hint.
            aiutante_selected = false;
        }


    }

    IEnumerator MissionCompleted(float seconds){
        yield return new WaitForSeconds(seconds);
        MissionTextComplete.text = "-MISSION COMPLETE-";
        MissionInfoTextComplete.text = "Hai iniziato a sporcarti le mani di terra. Bello vero? Continua così!";
        // Completion is again signalled through mission_failed.
        MissionComplete.mission_failed = true;
    }
}
