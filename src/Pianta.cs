/*
 * Harvested plant that records where it lies in the stato string and adds its prezzo to the
 * inventory money text when sold. Entering or leaving triggers named Contenitore and AreaVendita
 * either reparents it or registers it with SellManagement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pianta : MonoBehaviour
{
    public string nome;     //Il nome della pianta
    public string stato;    //Lo stato della pianta
    public float prezzo;     //Il prezzo della pianta
    private SellManagement SellManage;
    public Text moneyInventoryText;
    
    //Posizionamento della pianta sulla mano al raccoglimento
    public Transform DestinationHandProduct;
    

    void Start()
    {
        moneyInventoryText = GameObject.Find("MoneyTextInventory").GetComponent<Text>();
        GetComponent<TakeObject>().posDestination = GameObject.Find("DestinationPianta").transform;
       
        //Per problemi con la collisione devo aumentarla di almeno 0.8
        transform.position = new Vector3(transform.position.x, transform.position.y + 0.8f, transform.position.z);
        // New plants start as raccogli; the trigger handlers switch stato between raccogli,
        // in_contenitore and in_vendita.
        stato = "raccogli";
        SellManage = GameObject.Find("AreaVendita").GetComponent<SellManagement>();
    }
    
    /// <summary>
    /// The money text ends in one currency character, which is cut off before parsing. For example,
    /// "10€" with prezzo 2.5 becomes "12.5€".
    /// </summary>
    public void AggiornaDenaro(){
        string denaroString = moneyInventoryText.text;
        string removeLastChar = denaroString.Remove(denaroString.Length - 1);
        float denaro = float.Parse(removeLastChar);
        denaro = denaro + prezzo;
        moneyInventoryText.text = denaro.ToString()+"€";
    }

    private void OnTriggerEnter(Collider collider){
        if(collider.gameObject.transform.name == "Contenitore"){
            stato = "in_contenitore";
            transform.SetParent(collider.gameObject.transform);
        }
        if(collider.gameObject.transform.name == "AreaVendita"){
            stato = "in_vendita";
            SellManage.AddPlantToSell(this.gameObject);
        }
    }

    private void OnTriggerExit(Collider collider){
        if(collider.gameObject.transform.name == "Contenitore"){
            stato = "raccogli";
            transform.SetParent(null);
        }
        if(collider.gameObject.transform.name == "AreaVendita"){
            // stato must be reset before this call, because CancelPlantNotToSell drops every
            // listed plant whose stato is raccogli or in_contenitore.
            stato = "raccogli";
            SellManage.CancelPlantNotToSell();
        }
    }
}
