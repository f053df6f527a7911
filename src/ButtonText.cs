/*
 * Buys one unit of a product. It raises the quantity label by one and lowers the money label by
 * the product's price, but only if the money would stay at or above zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ButtonText : MonoBehaviour
{
    public Text quantityText;
    public float valueProduct;
    public Text moneyText;

    public void AddProduct()
    {
        string text = moneyText.text;
        // "12.5€" becomes 12.5.
        float money = float.Parse(text.Remove(text.Length-1)); // rimuovo simbolo euro
        if((money - valueProduct) >= 0)
        {
        int newquantity = int.Parse(quantityText.text) + 1;
        if(quantityText != null)
        {
            quantityText.text = newquantity.ToString();
        }
        money = money - valueProduct;
        // Rounding to cents keeps float error out of the label, e.g. 10 - 2.3 shows 7.7.
        money = (float)System.Math.Round(money, 2);
        moneyText.text = money.ToString() + "€";

        }
    
    }
}
