/*
 * Marks a tool as bought and charges its price, once per tool. A check label of "+" means not yet
 * chosen, and "v" means chosen and paid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ButtonTextAttrezzi : MonoBehaviour
{
    public float valueProduct;
    public Text moneyText;
    public Text checkText;

    public void AddProduct()
    {
        string text = moneyText.text;
        float money = float.Parse(text.Remove(text.Length-1)); // rimuovo simbolo euro
        // With 5€ and a price of 3, the label turns to "v" and 2€ remains. A second click finds
        // "v" and does nothing.
        if((money - valueProduct) >= 0 && string.Equals(checkText.text, "+"))
        {
            checkText.text = "v";

            money = money - valueProduct;
            money = (float)System.Math.Round(money, 2);
            moneyText.text = money.ToString() + "€";
        }
    
    }
}
