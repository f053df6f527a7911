/*
 * Raises mission failure through the AttivaMenu on the failure canvas and sets its message. Each
 * timer waits the given seconds, then fails the mission only if the slot is still in the phase
 * that needs the scarecrow or the insecticide, so dealing with the slot in time avoids failure.
 * MissionFailedCompra fails at once. Start must run first, since it fetches the AttivaMenu that
 * the other methods write to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class TimeFailManage : MonoBehaviour
{
    //-----------Canvas---------
    public GameObject MainMenuMissionFailed;
    private AttivaMenu MissionFailed;

    public TMP_Text TextMissionFailed;

    void Start()
    {
        if(MainMenuMissionFailed != null)
        {
            MissionFailed = MainMenuMissionFailed.GetComponent<AttivaMenu>();
        }
    }

    //-----------Timer--------
    public void StartTimeAquila(float seconds, GameObject slot)
    {
        StartCoroutine(waitTimeAquila(seconds, slot));
    }

    public void StartTimeVermi(float seconds, GameObject slot)
    {
        StartCoroutine(waitTimeVermi(seconds, slot));
    }

    IEnumerator waitTimeAquila(float seconds, GameObject slot)
    {
        yield return new WaitForSeconds(seconds);
        // The phase is checked once, after the wait; a slot that has moved on by then is left
        // alone.
        if (slot.GetComponent<LevelableTerrain>().fase == "spaventa_passeri")
        {
            MissionFailed.mission_failed = true;
            if(TextMissionFailed != null)
            {
                TextMissionFailed.text = "Oh no! Il tuo terreno è stato invaso dagli uccelli. Lo spaventapasseri può tornare utile.";
            }  
        }
    }

    IEnumerator waitTimeVermi(float seconds, GameObject slot)
    {
        yield return new WaitForSeconds(seconds);
        if (slot.GetComponent<LevelableTerrain>().fase == "insetticida")
        {
            MissionFailed.mission_failed = true;
            if(TextMissionFailed != null)
            {
                TextMissionFailed.text = "Oh no! Un paio di vermi hanno rovinato il raccolto. L'insetticida li tiene lontani.";
            }
        }
    }

    //------Compra-------
    public void MissionFailedCompra()
    {
        MissionFailed.mission_failed = true;
        // The message is written only when a text field is assigned; the failure flag is set
        // either way.
        if(TextMissionFailed != null)
        {
            TextMissionFailed.text = "Oh no! Hai speso i soldi in modo sbagliato";
        }
    }

}
