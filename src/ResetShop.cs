using UnityEngine;
using UnityEngine.UI;

public class ResetShop : MonoBehaviour
{
    public Text moneyTextInventory;
    public Text moneyTextShop;
    public Text[] textQuantity;
    public Text[] textAttrezzi;
    public bool confirmButton;

    /// <summary>
    /// Copies the real balance into the shop and clears unconfirmed choices.
    /// </summary>
    public void resetPanelShop(){
        //Resetta i soldi
        moneyTextShop.text = moneyTextInventory.text;
        
        //Resetta il numero di piante da comprare
        for(int i=0; i<textQuantity.Length; i++){
            textQuantity[i].text = "0";
        }

        //Resetta i v degli attrezzi
        for(int i=0; i<textAttrezzi.Length; i++){
            // A "v" tool mark is turned back to "+" only when the reset is not coming from the
            // confirm button.
            if(!confirmButton && textAttrezzi[i].text == "v"){
                textAttrezzi[i].text = "+";
            }
        }
    }
}
