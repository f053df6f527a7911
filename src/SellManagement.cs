using UnityEngine;

/// <summary>
/// Keeps the plants in the sale area in a fixed array of up to 200 entries, packed from index 0.
/// </summary>
public class SellManagement : MonoBehaviour
{
    private GameObject[] plants;
    private int n_plants;
    // Start is called before the first frame update
    void Start()
    {
        plants = new GameObject[200]; //Max elementi: 200 piante
    }

    //Toglie la pianta dell'array di piante da vendere rendendola 
    //da vendere
    public void CancelPlantNotToSell(){
        // Removes plants whose state no longer marks them for sale, shifting the later entries
        // down.
        for(int i=0; i<n_plants; i++){
            if(plants[i].GetComponent<Pianta>().stato == "raccogli" || plants[i].GetComponent<Pianta>().stato == "in_contenitore"){
                RiordinaArray(i);
                n_plants--;
                i--;
            }
        }
    }

    private void CancelPlantBuy(){
        for(int i=0; i<n_plants; i++){
            if(plants[i].GetComponent<Pianta>().stato == "venduto"){
                RiordinaArray(i);
                n_plants--;
            }
        }
    }

    //Aggiunge la pianta ai prodotti da vendere
    public void AddPlantToSell(GameObject plant){
        // A 201st plant overflows the array and throws.
        plants[n_plants] = plant;
        n_plants++;
    }

    /// <summary>
    /// Shifts each element after index down by one, within the count.
    /// </summary>
    private void RiordinaArray(int index){
        for(int i=index; i<n_plants-1; i++){
            plants[i] = plants[i+1];
        }
    }

    //Compra random piante a cui verrà dato il valore
    public int BuyNRandomPlants(){
        int soldi_vinti = 0;
        // The upper bound of Random.Range with ints is excluded, so with 5 plants this buys 1 to
        // 3.
        int n_piante_da_comprare = Random.Range(1, n_plants-1);
        for(int i=0; i<n_piante_da_comprare; i++){
            soldi_vinti = soldi_vinti + GetRandomPlantToBuy();
        }
        return soldi_vinti;
    }

    //Restituisce il valore della pianta toglienbdola
    private int GetRandomPlantToBuy(){
        int soldi_vinti = 0;
        if(n_plants > 0){
            GameObject plant=null;
            // The state must be set to "venduto" before CancelPlantBuy so the plant is taken out
            // of the array before it is destroyed.
            int index = Random.Range(0, n_plants);
            plant = plants[index];
            plant.GetComponent<Pianta>().stato = "venduto";
            Debug.Log("Comprato "+plant.GetComponent<Pianta>().nome);
            CancelPlantBuy();
            plant.GetComponent<Pianta>().AggiornaDenaro();
            Destroy(plant);
            // Counts plants sold, not money; the money goes into the inventory text through
            // AggiornaDenaro.
            soldi_vinti++;
        }
        return soldi_vinti;
    }
}
