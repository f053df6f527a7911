using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One plot of land whose progress is the fase string. The timed phases advance by themselves
/// through coroutines; the other phases are set from outside.
/// </summary>
public class LevelableTerrain : MonoBehaviour
{
    //prima stringa: stato del terreno, seconda: tipologia pianta
    public string fase;
    public string pianta;
    public int time_1 = 20;
    public int time_2 = 20;
    public int time_3 = 20;
    public int time_4 = 20;

    private bool startTime1; //flag attesa tempo per il passaggio dallo stato zappa a time_1
    private bool startTime2; //flag attesa tempo per il passaggio dallo stato annaffiatoio2 a time_2
    private bool startTime3; //flag attesa tempo per il passaggio dallo stato spaventapasseri a time_3
    private bool startTime4; //flag attesa tempo per il passaggio dallo stato crescita a time_4

    public GameObject[] FasiCrescita; //array di fasi crescita per terreno, da modificare nell'editor. Corrispondono alle varie piante
    private GameObject[] fasiTemp; //array di fasi temporaneo per disattivare le fasi precedenti a quelle attuali
    public GameObject Worm; //verme per infestazione
    public Transform DestinationHandProduct;//posizione dove verrà spostato l'oggetto (quando gli si clicca sopra)
    public GameObject GestoreMissionFailed; //riferimento a gestore di missioni fallite
    public int numero_livello; //per stabilire che cosa fare quando un terreno è attaccato dal verme
    private Animator animator_worm; //animator del verme
    private AquilaManagement aquila_management; //script quando ci sono gli uccelli
    private bool aquila_attivata; //vero quando si attiva l'aquila
    private bool vermi_attivati; //flag che verifica se è attivato il verme
    private bool pianta_finale;

    // Start is called before the first frame update
    void Start()
    {
        // An empty phase in the editor means the plot starts at "tosaerba".
        if(fase == "")
            fase = "tosaerba";
        // Same length as FasiCrescita, so each spawned stage sits at its prefab's index.
        fasiTemp = new GameObject[FasiCrescita.Length];
        animator_worm = Worm.GetComponent<Animator>();
        // The parent is required. AquilaManagement is optional; the bird logic below checks it
        // before use.
        aquila_management = transform.parent.GetComponent<AquilaManagement>();
        // Level 4 plots start with a stage-3 carrot already grown.
        if(numero_livello == 4)
            GeneratePlant("Carota", 3);
        
    }

    void Update()
    {
        // Each start flag stays true until its coroutine ends, so a waiting phase starts only one
        // coroutine instead of one per frame.
        if(fase == "time_1" && !startTime1){
            StartCoroutine(waitTime1(time_1));
        }
        if(fase == "time_2" && !startTime2){
            StartCoroutine(waitTime2(time_2));
        }
        if(fase == "time_3" && !startTime3){
            StartCoroutine(waitTime3(time_3));
        }
        if(fase == "time_4" && !startTime4){
            StartCoroutine(waitTime4(time_4));
        }
        // Runs once on entering "insetticida"; vermi_attivati blocks repeats until the phase
        // changes.
        if(fase == "insetticida" && !vermi_attivati){
            //fa nascere il verme in un punto random sul terreno
            float rot = Random.Range(0, 359); 
            // The random turn is added to the current rotation, so it builds up across
            // infestations.
            Worm.transform.rotation = Quaternion.Euler(Worm.transform.rotation.eulerAngles.x,
            Worm.transform.rotation.eulerAngles.y + rot, Worm.transform.rotation.eulerAngles.z);

            vermi_attivati = true;
            //attivo count down per morte della pianta
            GestoreMissionFailed.GetComponent<TimeFailManage>().StartTimeVermi(900, this.gameObject);
            //animator verme attivo
            animator_worm.SetBool("worm_movement", true);
        }
        else if(fase != "insetticida" && vermi_attivati){
            //disattivo il verme
            vermi_attivati = false;
            //animator verme disattivo
            animator_worm.SetBool("worm_movement", false);
        }
        //gestione aquila
        if((fase == "spaventa_passeri") && !aquila_attivata && aquila_management){
            //attivo gestore TimeFailManage per 20 minuti
            GestoreMissionFailed.GetComponent<TimeFailManage>().StartTimeAquila(1200, this.gameObject);
            //attivo l'aquila
            aquila_management.IncrementSlotsRequired();
            aquila_attivata = true;
        }
        if(fase != "spaventa_passeri" && aquila_attivata && aquila_management){
            aquila_management.DecrementSlotsRequired();
            aquila_attivata = false;
        }

        // pianta_finale ensures the final stage is spawned only once.
        if(fase == "raccogli" && !pianta_finale){
            pianta_finale = true;
            GeneratePlant(pianta, 4);
        }
        
        

    }

    /// <summary>
    /// Order: time_1 grows stage 1 and moves to "insetticida", time_2 grows stage 2 and moves to
    /// "annaffiatoio_2", time_3 grows stage 3 and moves to "spaventa_passeri", time_4 moves to
    /// "pala_2".
    /// </summary>
    IEnumerator waitTime1(float seconds){
        startTime1 = true;
        yield return new WaitForSeconds(seconds);
        GeneratePlant(pianta, 1);
        fase = "insetticida"; //stato giusto dopo l'attesa
        startTime1 = false;
    }
    IEnumerator waitTime2(float seconds){
        startTime2 = true;
        yield return new WaitForSeconds(seconds);  
        GeneratePlant(pianta, 2);
        fase = "annaffiatoio_2"; //stato giusto dopo l'attesa
        startTime2 = false;
    }
    IEnumerator waitTime3(float seconds){ 
        startTime3 = true;
        yield return new WaitForSeconds(seconds);
        GeneratePlant(pianta, 3);
        fase = "spaventa_passeri";
        startTime3 = false;
    }
    IEnumerator waitTime4(float seconds){ 
        startTime4 = true;
        yield return new WaitForSeconds(seconds);
        fase = "pala_2"; 
        startTime4 = false;
    }

    public void GeneratePlant(string name, int num_fase) //funzione che genera pianta in base a fase crescita
    {
        // Prefab names are plant name plus stage, e.g. "Carota" and 3 give "Carota3".
        string fase_crescita = name + num_fase.ToString();
        int i;
        for (i = 0; i < FasiCrescita.Length; i++)
        {
            if (FasiCrescita[i].name == fase_crescita)
            {
                // temp is 0 only for stage 1, which has no earlier stage to remove.
                int temp = num_fase -1;
                
                fasiTemp[i] = Instantiate(FasiCrescita[i], new Vector3(transform.position.x, transform.position.y + 0.12f, transform.position.z), Quaternion.identity);
                // Renamed to the bare plant name, which GenerateOtherPlants matches on.
                fasiTemp[i].name = name; //per il nome corretto
                if(name == "Pomodoro" || name == "Carciofo" || name == "Piselli" || name == "Insalata")//modifiche rotazioni per fissare planeset (asset story)
                {
                    fasiTemp[i].transform.rotation = Quaternion.Euler(fasiTemp[i].transform.rotation.eulerAngles.x + 90, fasiTemp[i].transform.rotation.eulerAngles.y,
                     fasiTemp[i].transform.rotation.eulerAngles.z);
                    
                }
                // Earlier stages are parented to the plot; the final stage is not.
                if(num_fase != 4) //ultima fase: si gerarchizza in alto piantine che spuntano dal terreno
                    fasiTemp[i].transform.parent = this.transform;
                if(temp == 0) //caso prima pianta
                    break;
                // Removes the previous stage, which works only if stages of a plant sit next to
                // each other, in order, in FasiCrescita.
                Destroy(fasiTemp[i-1]);
                break;
            }
        }
        if(num_fase == 4){
            // The collider is disabled so the finished plot can no longer be clicked.
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            GenerateOtherPlants(fasiTemp[i]); //altre piantine in fase finale di crescita
        }

    }

    void GenerateOtherPlants(GameObject plant){
        int n=0;
        if(plant.name == "Pomodoro"){
            // Random.Range with ints excludes the maximum, so 3 to 4 extra. Grano always gets 4,
            // Rapa always 1, and unlisted plants none.
            n = Random.Range(3, 5);
        }
        if(plant.name == "Carciofo"){
            n = Random.Range(1, 3);
        }
        if(plant.name == "Grano"){
            n = Random.Range(4, 5);
        }
        if(plant.name == "Mais"){
            n = Random.Range(3, 5);
        }
        if(plant.name == "Patata"){
            n = Random.Range(2, 4);
        }
        if(plant.name == "Piselli"){
            n = Random.Range(2, 4);
        }
        if(plant.name == "Rapa"){
            n = Random.Range(1, 2);
        }
        if(plant.name == "Zucchero"){
            n = 2; //pianta completa con 2 steli (visto che questo sono di bambù)
        }
        for(int i = 0; i < n; i++){
            // The copies spawn at the same spot and are not parented to the plot.
            GameObject obj = Instantiate(plant, new Vector3(transform.position.x, transform.position.y + 0.12f, transform.position.z), Quaternion.identity);
            obj.name = plant.name; //nome corretto
        }
    }



}
