using UnityEngine;
using UnityEngine.UI;

//Questo codice serve:
// - disattivare il panel all'avvio impostando visible = false
//  - imposta a "/" gli attrezzi già presenti nel mondo
//  - aggiorna il denaro del pannello shop

public class ShopInitialPanel : MonoBehaviour
{
    public bool visible;
    
    public Text moneyTextInventory;
    public Text moneyTextShop;

    public bool control_if_attrezzi_in_world;
    public Text[] textAttrezzi;     //Vettore dei 4 Texts contenente gli attrezzi nel mercato
    
    public Text[] textPianteQuantity;   //Vettore dei 12 Texts contenente la quantità di piante da acquistare
    public Text[] textAttrezziQuantity; //Vettore dei 4 Texts contenente lo stato sll'acquisto degli attrezzi


    void Start()
    {
        // Runs before disabling takes effect, so the rest of Start still finishes this frame.
        this.gameObject.SetActive(visible);
        moneyTextShop.text = moneyTextInventory.text;

        for(int i=0; i<textPianteQuantity.Length; i++){
            textPianteQuantity[i].text = "0";
        }

        if(control_if_attrezzi_in_world){
            for(int i=0; i<textAttrezzi.Length; i++){
                string string_obj_to_find = textAttrezzi[i].text;
                // The shop label is shortened, so it is mapped to the world object name before the
                // search.
                if(string_obj_to_find == "Spaventa-"){
                    string_obj_to_find = "SpaventaPasseri";
                }
                // GameObject.Find sees only active objects, so an inactive tool is not marked as
                // already owned.
                if(findObject(string_obj_to_find)){
                    textAttrezziQuantity[i].text = "/";
                }
            }
        }
    }

    //Controlla se esiste l'oggetto con quel nome
    private bool findObject(string name){
        if(GameObject.Find(name) != null){
            return true;
        }
        return false;
    }

    public void AggiornaDenaro(){
        moneyTextShop.text = moneyTextInventory.text;
    }
}
