/*
 * Tracks four tasks each frame, each from a different source: findObject("Cassetta", 1) on a
 * ContatoreOggettiConsegnati component, the n_pala2 counter against nslots_da_lavorare, the child
 * count of ContenitoreCassetta, and n_comprati on a ContatoreProdottiComprati. When a task first
 * succeeds, the win sound plays and its number prefix becomes "V)". Until then, a helper click
 * plays that task's voice line, but only for the first unfinished task. Separately, on any frame
 * where findOtherObjectExcept("Cassetta") returns true, TimeFailManage.MissionFailedCompra is
 * called. When all four tasks are done, MissionCompleted writes the completion texts after three
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


public class Livello4 : MonoBehaviour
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
    /// <summary>
    /// Its direct children are counted, and six or more completes the third task.
    /// </summary>
    public GameObject ContenitoreCassetta;
    public GameObject ContatoreComprati;
    public GameObject ContatoreConsegna;
    public GameObject GestoreMissionFailed;
    private bool ok_buy_cassetta;
    private bool ok_pala2;
    private bool ok_in_cassetta;
    private bool ok_buy;

    // Start is called before the first frame update
    void Start()
    {
        Counter = CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>();
        MissionComplete = MainMenu.GetComponent<AttivaMenu>();
        aiutante = Aiutante.GetComponent<ObjectClicked>();
    }

    void Update()
    {
        // This component is fetched with GetComponent on every frame, not cached like Counter.
        if(ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().findObject("Cassetta", 1))
        {
            if(!ok_buy_cassetta)
            {
                ok_buy_cassetta = true;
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
        // Checked on every frame regardless of task progress, so MissionFailedCompra is called
        // again on each frame the condition holds.
        if(ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().findOtherObjectExcept("Cassetta")){ //missione failed
            GestoreMissionFailed.GetComponent<TimeFailManage>().MissionFailedCompra();
        }

        if(Counter.n_pala2 >= nslots_da_lavorare)
        {
            if(!ok_pala2)
            {
                ok_pala2 = true;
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
        // childCount counts direct children only, so objects nested deeper don't count toward the
        // six.
        if(ContenitoreCassetta.transform.childCount >= 6)
        {
            if(!ok_in_cassetta)
            {
                ok_in_cassetta = true;
                win.Play();
                MissionText[2].text = MissionText[2].text.Replace("3)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            // Tasks three and four only play a voice line; no help object is shown for them.
            voceAiutante[2].Play();
            aiutante_selected = true;
        }
        // The third and fourth tasks use a fixed target of 6, not nslots_da_lavorare.
        if(ContatoreComprati.GetComponent<ContatoreProdottiComprati>().n_comprati >= 6)
        {
            if(!ok_buy)
            {
                ok_buy = true;
                win.Play();
                MissionText[3].text = MissionText[3].text.Replace("4)", "V)"); //missione impostata come completata
            }
        }
        else if(aiutante.isClicked && !aiutante_selected)
        {
            voceAiutante[3].Play();
            aiutante_selected = true;
        }
        //se la missione è completata
        if(ok_buy_cassetta && ok_pala2 && ok_in_cassetta && ok_buy)
        {
            // Stays true once all four flags are set, so a new three-second coroutine starts on
            // every later frame.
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
        MissionInfoTextComplete.text = "Finalmente si inizia a guadagnare un pò di denaro! Ben fatto!";
        // Completion is signalled by setting mission_failed to true, after the two texts are
        // written.
        MissionComplete.mission_failed = true;
    }
}
