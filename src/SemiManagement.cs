/*
 * Plants a seed from the selected inventory slot into a plot whose fase is seme. Update casts a
 * ray of at most 1.5 units from the main camera. When the left button goes down over such a plot
 * and inventory.slot_selected is above 0, it copies the slot's seed name into the plot and lowers
 * the slot's quantity text by one. It also counts the slot, advances the plot's fase and runs a
 * short tilt, particle and sound animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SemiManagement : MonoBehaviour
{
    //Slot dove stanno i semi
    public Text name1;
    public Text name2;
    public Text name3;
    public Text name4;
    public Text quantita1;
    public Text quantita2;
    public Text quantita3;
    public Text quantita4;

    public GameObject CanvasInventory;

    public GameObject ParticlesSeme;

    public GameObject CounterSlotsLavorati;

    //Variabili
    private ParticleSystem.EmissionModule particles;
    private InventoryManagement inventory;

    private AudioSource audio_seme;

    // Start is called before the first frame update
    void Start()
    {
        inventory = CanvasInventory.GetComponent<InventoryManagement>();
        particles = ParticlesSeme.GetComponent<ParticleSystem>().emission;
        // Emission stays off until a seed is planted; AnimationParticles switches it on only for
        // the animation's duration.
        particles.enabled = false;

        audio_seme = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        Ray ray  = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            
        //Se clicco sul terreno...
        if(Physics.Raycast(ray, out hit, 1.5f)){
            //Se il terreno è lavorabile...
            if(hit.transform.gameObject.GetComponent<LevelableTerrain>() && hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "seme"){
                //Se ho un seme selezionato...
                if(inventory.slot_selected > 0){
                    // GetMouseButtonDown is true only on the press frame, so one click plants
                    // once. fase then becomes pala_quadra, so the plot stops qualifying.
                    if(Input.GetMouseButtonDown(0)){    //terreno cliccato
                        SottraiSemeEAggiornaStatoPianta(inventory.slot_selected, hit.transform.gameObject.GetComponent<LevelableTerrain>());
                        //Conta gli slot lavorati
                        CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterSeme();
                        CambiaFase(hit.transform.gameObject);
                        StartCoroutine(AnimationParticles(1f));
                        
                    }
                }
        
            }
        }


    }

    /// <summary>
    /// Slot numbers outside 1–4 change nothing. For a valid slot the seed name is copied, but the
    /// count is parsed and decremented only when its text is non-empty; for example, "3" becomes
    /// "2".
    /// </summary>
    private void SottraiSemeEAggiornaStatoPianta(int slot_selected, LevelableTerrain levelable_terrain){
        if(slot_selected == 1){
            levelable_terrain.pianta = name1.text;
            string quant_string_spl = quantita1.text;
            if(quant_string_spl != ""){
                int quant_int = (int.Parse(quant_string_spl) - 1);
                quantita1.text = quant_int.ToString();
            }
        }
        if(slot_selected == 2){
            levelable_terrain.pianta = name2.text;
            string quant_string_spl = quantita2.text;
            if(quant_string_spl != ""){
                int quant_int = (int.Parse(quant_string_spl) - 1);
                quantita2.text = quant_int.ToString();
            }
        }
        if(slot_selected == 3){
            levelable_terrain.pianta = name3.text;
            string quant_string_spl = quantita3.text;
            if(quant_string_spl != ""){
                int quant_int = (int.Parse(quant_string_spl) - 1);
                quantita3.text = quant_int.ToString();
            }
        }
        if(slot_selected == 4){
            levelable_terrain.pianta = name4.text;
            string quant_string_spl = quantita4.text;
            if(quant_string_spl != ""){
                int quant_int = (int.Parse(quant_string_spl) - 1);
                quantita4.text = quant_int.ToString();
            }
        }
    }

    /// <summary>
    /// Same phase order as RaiseTerrain.CambiaFase, checked from last to first so that one call
    /// advances one step; here it takes seme to pala_quadra. Both copies drive the same fase field
    /// and hold the same sequence.
    /// </summary>
    private void CambiaFase(GameObject hitObject){
        //cambio fase
        LevelableTerrain levTerr = hitObject.GetComponent<LevelableTerrain>();

        if(levTerr.fase == "pala_2"){
            levTerr.fase = "raccogli";
        }
         if(levTerr.fase == "time_4"){
            levTerr.fase = "pala_2";
        }
        if(levTerr.fase == "spaventa_passeri"){
            levTerr.fase = "time_4";
        }
        if(levTerr.fase == "time_3"){
            levTerr.fase = "spaventa_passeri";
        }
        if(levTerr.fase == "annaffiatoio_2"){
            levTerr.fase = "time_3";
        }
        if(levTerr.fase == "time_2"){
            levTerr.fase = "annaffiatoio_2";
        }
        if(levTerr.fase == "insetticida"){
            levTerr.fase = "time_2";
        }
        if(levTerr.fase == "time_1"){
            levTerr.fase = "insetticida";
        }
        if(levTerr.fase == "annaffiatoio_1"){
            levTerr.fase = "time_1";
        }
        
        if(levTerr.fase == "pala_quadra"){
            levTerr.fase = "annaffiatoio_1";
        }
        if(levTerr.fase == "seme"){
            levTerr.fase = "pala_quadra";
        }
        if(levTerr.fase == "pala_1"){
            levTerr.fase = "seme";
        }
        if(levTerr.fase == "rastrello"){
            levTerr.fase = "pala_1";
        }
        if(levTerr.fase == "tosaerba"){
            levTerr.fase = "rastrello";
        }

    }

    /// <summary>
    /// Plays the seeding sound, tilts this object 40° about z and emits particles for the given
    /// seconds. It then tilts back by 40° and stops emission.
    /// </summary>
    private IEnumerator AnimationParticles(float seconds){
        audio_seme.Play();
        particles.enabled = true;
        this.transform.rotation = Quaternion.Euler(this.transform.eulerAngles.x, this.transform.eulerAngles.y, this.transform.eulerAngles.z + 40f);
        yield return new WaitForSeconds(seconds);
        this.transform.rotation = Quaternion.Euler(this.transform.eulerAngles.x, this.transform.eulerAngles.y, this.transform.eulerAngles.z - 40f);
        particles.enabled = false;
    }
}
