/*
 * Records each delivery by name and quantity as CorriereManagement reports it. It answers whether
 * a given name and quantity was delivered, or whether anything else was.
 */
using UnityEngine;

/// <summary>
/// Delivered items with their quantities, in delivery order; room for 20 entries, doubled when full.
/// </summary>
public class ContatoreOggettiConsegnati : MonoBehaviour
{
    private string[] OggettiConsegnati = new string[20];
    private int[] QtaOggettiConsegnati = new int[20];
    public int n_consegnati;

    public void addConsegnato(string nome, int qta){
        // The 21st entry grows both arrays to 40 before it is written.
        if(n_consegnati == OggettiConsegnati.Length){
            System.Array.Resize(ref OggettiConsegnati, n_consegnati * 2);
            System.Array.Resize(ref QtaOggettiConsegnati, n_consegnati * 2);
        }
        OggettiConsegnati[n_consegnati] = nome;
        QtaOggettiConsegnati[n_consegnati] = qta;
        n_consegnati++;
    }

    /// <summary>
    /// Both the name and the quantity must match a single entry, and separate deliveries are not
    /// summed. Unused null slots never match a real name.
    /// </summary>
    public bool findObject(string name, int qta){
        for(int i = 0; i < OggettiConsegnati.Length; i++){
            if(OggettiConsegnati[i] == name && QtaOggettiConsegnati[i] == qta){
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unused null slots are skipped, so this is true only if some delivered name differs from the
    /// one given.
    /// </summary>
    public bool findOtherObjectExcept(string name){
        for(int i = 0; i < OggettiConsegnati.Length; i++){
            if(OggettiConsegnati[i] != null && OggettiConsegnati[i] != name){
                return true;
            }
        }

        return false;
    }
}
