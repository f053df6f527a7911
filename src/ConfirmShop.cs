/*
 * Confirms a shop order. It copies the shop's money into the inventory label, queues each chosen
 * plant and tool with the courier's CorriereManagement, and sends the courier tractor off when
 * anything was ordered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmShop : MonoBehaviour
{
    public Text moneyShopText;
    public Text moneyInventoryText;
    public Text[] TextPiante;
    public Text[] nPiante;
    public Text[] TextAttrezzi;
    public Text[] nAttrezzi;

    public GameObject CanvasInventory;
    public GameObject TrattoreCorriere;
    private InventoryManagement inventory;
    private TrattoreAnimation trattore_animation;
    private CorriereManagement corriere_management;

    /// <summary>
    /// Number of items queued in this confirmation; it is reset to zero at the end of each one.
    /// </summary>
    private int n_acquisti;

    void Start()
    {
        inventory = CanvasInventory.GetComponent<InventoryManagement>();
        trattore_animation = TrattoreCorriere.GetComponent<TrattoreAnimation>();
        corriere_management = TrattoreCorriere.GetComponent<CorriereManagement>();
    }

    public void confirmShop(){
        AggiornaDenaro();
        AggiornaPiante();
        AggiornaAttrezzi();
        // With nothing ordered, the tractor is not sent.
        if(n_acquisti > 0)
            trattore_animation.to_home = true;

        n_acquisti = 0;
    }

    private void AggiornaPiante()
    {
        for(int i = 0; i < TextPiante.Length; i++){
            string item = TextPiante[i].text;
            int qta = int.Parse(nPiante[i].text);

            if(qta > 0){
                n_acquisti++;
                // 3 packs become 24 units.
                int to = qta * 8; // qta x 8 unità per ogni pianta
                corriere_management.AddOggettoDaConsegnare(item, to);
            }
        }
    }

    private void AggiornaAttrezzi()
    {
        for(int i = 0; i < TextAttrezzi.Length; i++){
            string attrezzo = TextAttrezzi[i].text;
        
            // A "v" label is queued once and then set to "/", so it is not queued again on the
            // next confirmation.
            if(nAttrezzi[i].text == "v"){
                n_acquisti++;
                nAttrezzi[i].text = "/";
                // A quantity of -1 tells CorriereManagement to deliver a tool rather than add to
                // the inventory.
                corriere_management.AddOggettoDaConsegnare(attrezzo, -1);
            }
        }
    }

    /// <summary>
    /// The shop's money label is already reduced by the purchases, so it becomes the inventory
    /// balance.
    /// </summary>
    private void AggiornaDenaro()
    {
        string text = moneyShopText.text;
        float money = float.Parse(text.Remove(text.Length-1)); // rimuovo simbolo euro
        money = (float)System.Math.Round(money, 2);
        moneyInventoryText.text = money.ToString() + "€";
    }
}
