/*
 * Counts how many slots have been worked with each tool, one public counter per tool. Each method
 * adds one to its own counter.
 */
using UnityEngine;

public class ContatoreSlotsLavorati : MonoBehaviour
{
    public int n_pala1;
    public int n_pala2;
    public int n_palaquadra;
    public int n_rastrello;
    public int n_seme;
    public int n_annaffiatoio1;
    public int n_annaffiatoio2;
    public int n_tosaerba;
    public int n_spaventapasseri;
    public int n_insetticida;

    public void addCounterPala1(){
        n_pala1++;
    }

    public void addCounterPala2(){
        n_pala2++;
    }

    public void addCounterPalaQuadra(){
        n_palaquadra++;
    }
    
    public void addCounterRastrello(){
        n_rastrello++;
    }

    public void addCounterSeme(){
        n_seme++;
    }

    public void addCounterAnnaffiatoio1(){
        n_annaffiatoio1++;
    }

    public void addCounterAnnaffiatoio2(){
        n_annaffiatoio2++;
    }

    /// <summary>
    /// GrassManagement calls this once per grass patch, when it is first mowed.
    /// </summary>
    public void addCounterTosaerba(){
        n_tosaerba++;
    }

    public void addCounterSpaventaPasseri(){
        n_spaventapasseri++;
    }

    public void addCounterInsetticida(){
        n_insetticida++;
    }




}
