/*
 * Keeps a count of colliders carrying a Pianta component inside this trigger: one up on entry, one
 * down on exit.
 */
using UnityEngine;

public class AreaVendita : MonoBehaviour
{
    public int prodotti_da_vendere;

    void OnTriggerEnter(Collider collider){
        if(collider.gameObject.GetComponent<Pianta>() != null){
            prodotti_da_vendere++;
        }
    }

     void OnTriggerExit(Collider collider){
        if(collider.gameObject.GetComponent<Pianta>() != null){
            prodotti_da_vendere--;
        }
    }
}
