/*
 * Lifts nine rectangles of a Unity terrain heightmap to initial_height at start, then rewrites
 * single heightmap samples as plots are worked with the Pala, PalaQuadra and Rastrello objects.
 * Start raises the rectangles and caches each object's TakeObject. Update needs the right button
 * held and a tool that is in use and allows terrain changes. It then casts a ray of at most 1.5
 * units to a LevelableTerrain plot and maps the plot's position to one sample. If the tool matches
 * the plot's fase, it writes that tool's height, counts the slot, advances fase with CambiaFase
 * and plays the digging sound. Particles emit only on frames with such a hit where this object has
 * moved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaiseTerrain : MonoBehaviour
{   
    public Terrain terr;

    //size dell'aaltezza sotto il cursore, in realtà io ho size = 1
    private int size = 1;

    //Variabili
    private int hmWidth; //Larghezza terreno
    private int hmHeight; //Altezza terreno
    /// <summary>
    /// Shared scratch indices: setTerrain writes them during Start, and Update overwrites them on
    /// every qualifying hit.
    /// </summary>
    private int posXInTerrain;
    private int posYInTerrain;
    public float initial_height;

    //Contatore Slot coltivabili
    public GameObject CounterSlotsLavorati;

    //Oggetti in mano
    private TakeObject rastrello;
    private TakeObject pala;
    private TakeObject pala_quadra;
    public GameObject Pala;
    public GameObject PalaQuadra;
    public GameObject Rastrello;

    private Vector3 pastPosition;

    //Particelle
    private ParticleSystem.EmissionModule particles;
    private AudioSource audio_scavare;

    //Metodo chiamato una sola volta, prima del Metodo Update
    //Trova l'ampiezza e l'altezza del terreno e alza le aiuole
    void Start () {
        
        // Sample counts of the heightmap; they are used both to read the whole map and to scale
        // 0–1 positions into indices.
        hmWidth = terr.terrainData.heightmapWidth;
        hmHeight = terr.terrainData.heightmapHeight;
        
        // Each call rewrites the whole heightmap. For example, (219, 469, 273, 485) sets 54 × 16 =
        // 864 samples to initial_height.
        setTerrain(219, 469, 273, 485);
        setTerrain(219, 409, 225, 462);
        setTerrain(219, 409, 253, 417);
        setTerrain(260, 409, 293, 417);
        setTerrain(288, 409, 293, 462);

        setTerrain(233, 424, 253, 430);
        setTerrain(260, 424, 280, 430);

        setTerrain(233, 445, 253, 462);
        setTerrain(260, 445, 280, 462);

        rastrello = Rastrello.GetComponent<TakeObject>();
        pala_quadra = PalaQuadra.GetComponent<TakeObject>();
        pala = Pala.GetComponent<TakeObject>();

        particles = GetComponent<ParticleSystem>().emission;
        particles.enabled = false;

        audio_scavare = gameObject.GetComponent<AudioSource>();

    }
	
	// Update is called once per frame
	void Update () {

        size = 1;                   //Dimensione creatore di terrain (lascia a 1!!!)

        RaycastHit hit;
        Ray ray  = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

        if(Input.GetMouseButton(1)){   //Click destra               
            
            if(pala.in_use || pala_quadra.in_use || rastrello.in_use){     //Sono in uso oppure... 
                
                if(pala.changeTerrain || pala_quadra.changeTerrain || rastrello.changeTerrain){
                    if(Physics.Raycast(ray, out hit, 1.5f) && hit.transform.gameObject.GetComponent<LevelableTerrain>()){
                        // The hit position, shifted 0.09 on x, is taken relative to the terrain
                        // origin and divided by terrain size to get 0–1 coordinates. For example,
                        // relative.x = 5 on a 10-unit terrain with hmWidth 513 gives posXInTerrain
                        // (int)(0.5 × 513) = 256.
                        Vector3 relative = new Vector3(hit.transform.position.x - 0.09f, hit.transform.position.y, hit.transform.position.z) - terr.gameObject.transform.position;
                        Vector3 coords = new Vector3();
                        coords.x = relative.x / terr.terrainData.size.x;
                        coords.y = relative.y / terr.terrainData.size.y;
                        coords.z = relative.z / terr.terrainData.size.z;

                        posXInTerrain = (int)(coords.x * hmWidth);
                        posYInTerrain = (int)(coords.z * hmHeight);
                    
                        int offset = size/2;
                        // Reads a size × size block; with size 1 this is a single sample at
                        // heights[0,0], which x and y address.
                        float[,] heights = terr.terrainData.GetHeights(posXInTerrain-offset, posYInTerrain-offset, size, size);

                        int x = 0;
                        int y = 0;

                        if(pala.in_use){ //IF: Pala
                            // Only the tool matching the plot's current fase acts, and CambiaFase
                            // then moves fase on. Holding the button over the same plot therefore
                            // acts once per phase rather than once per frame.
                            if(hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "pala_1" || hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "pala_2"){                                           
                                
                                // Heights are fractions of the terrain's full height, so 0 drops
                                // the sample to the terrain base and 0.08 below sets it to 8% of
                                // full height.
                                heights[x,y] = 0;
                                //Conta gli slot lavorati
                                if(hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "pala_1"){
                                    CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterPala1();
                                } else {
                                    CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterPala2();
                                }

                                CambiaFase(hit.transform.gameObject);
                                StartCoroutine(attivaAudio(2f));
                            }
                        }   

                        if(pala_quadra.in_use && hit.transform.gameObject.GetComponent<LevelableTerrain>() && hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "pala_quadra"){                       
                            //Cambia il terreno
                            heights[x,y] = 0.08f;
                            //Conta gli slot lavorati
                            CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterPalaQuadra();
                            
                            CambiaFase(hit.transform.gameObject);
                            StartCoroutine(attivaAudio(2f));
                        }

                        if(rastrello.in_use && hit.transform.gameObject.GetComponent<LevelableTerrain>() && hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "rastrello"){
                            //Cambia il terreno
                            heights[x,y] =  0.08f;
                            //Conta gli slot lavorati
                            CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterRastrello();
                            CambiaFase(hit.transform.gameObject);
                            StartCoroutine(attivaAudio(2f));
                            // The rake also removes the plot's child named GrassSlot.
                            Destroy(hit.transform.Find("GrassSlot").gameObject);                            
                        }

                        // Written back on every qualifying hit, even when no branch changed the
                        // sample, in which case the height stays as read.
                        terr.terrainData.SetHeights(posXInTerrain - offset, posYInTerrain - offset, heights);
                        //Particelle
                        if(pastPosition != transform.position){ 
                            particles.enabled = true;
                        }
                        
                        pastPosition = transform.position;
                        return;


                    }
                }
            } 
        }

        // Reached on every frame without a qualifying hit, so emission stops once the button is
        // released or the aim leaves a plot.
        particles.enabled = false;
    }

    //Sposta tutto il terreno in alto (tabella da tavoletta grafica)
    private void setTerrain(int posx, int posy, int row, int column){
        posXInTerrain = posx;
        posYInTerrain = posy;

        float[,] heights = terr.terrainData.GetHeights(0, 0, hmWidth, hmHeight);
        for (int i = posx; i < row; i++)
        {
            for (int j = posy; j < column; j++)
            {
                heights[i, j] = initial_height;
            }
        }
        terr.terrainData.SetHeights(0, 0, heights);
    }

    /// <summary>
    /// Checks run from the last phase to the first, so each call advances exactly one step. For
    /// example, pala_quadra becomes annaffiatoio_1, and the annaffiatoio_1 check above has already
    /// run. The order is tosaerba, rastrello, pala_1, seme, pala_quadra, annaffiatoio_1, time_1,
    /// insetticida, time_2, annaffiatoio_2, time_3, spaventa_passeri, time_4, pala_2, raccogli.
    /// raccogli and unknown values stay unchanged.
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
    /// Starts the digging sound; the coroutine ends after the given seconds without stopping it.
    /// </summary>
    public IEnumerator attivaAudio(float seconds){
        audio_scavare.Play();
        yield return new WaitForSeconds(seconds);
    }
}
