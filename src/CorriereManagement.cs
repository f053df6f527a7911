/*
 * Holds the queue of items ordered through ConfirmShop. When the player clicks the waiting courier
 * within 1.5 units, it delivers them: plants go into the inventory, and tools are moved next to
 * the courier. Each delivery is logged in ContatoreOggettiConsegnati, and TrattoreAnimation is
 * told to return.
 */
using UnityEngine;

public class CorriereManagement : MonoBehaviour
{

    public GameObject CanvasInventory;
    public GameObject camera;
    public GameObject[] ListaAttrezzi;
    public GameObject ContatoreConsegna;

    private InventoryManagement inventory;
    private TrattoreAnimation trattore_animation;
    /// <summary>
    /// Parallel arrays: nOggetti counts the filled entries, and an entry at index i uses both
    /// arrays.
    /// </summary>
    private string[] NomiOggettiDaConsegnare = new string[20];
    private int[] QtaOggettiDaConsegnare = new int[20];
    private int nOggetti;
    // Start is called before the first frame update
    void Start()
    {
        inventory = CanvasInventory.GetComponent<InventoryManagement>();
        trattore_animation = GetComponent<TrattoreAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, 1.5f))
         {
             // Delivery needs a click on this object while the courier waits and is neither
             // returning nor heading home.
             if(hit.transform.name == transform.name &&  Input.GetMouseButtonDown(0) && trattore_animation.wait_to_take 
            && !trattore_animation.to_return && !trattore_animation.to_home){
                 Consegna();
                 // Aspetto che il corriere torna dove era
                 trattore_animation.to_return = true;
             }
         }
    }

    public void AddOggettoDaConsegnare(string nome, int qta){
        NomiOggettiDaConsegnare[nOggetti] = nome;
        // A positive quantity is a count of plant units, and -1 marks a tool.
        QtaOggettiDaConsegnare[nOggetti] = qta;

        nOggetti++;
    }

    private void Consegna(){
        for(int i = 0; i<nOggetti; i++){
            if(QtaOggettiDaConsegnare[i] > 0){
                inventory.FindAndInsertSlot(NomiOggettiDaConsegnare[i], QtaOggettiDaConsegnare[i]);
                if(ContatoreConsegna != null){
                    ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().addConsegnato(NomiOggettiDaConsegnare[i], QtaOggettiDaConsegnare[i]);
                }
            }else{
                ConsegnaAttrezzo(NomiOggettiDaConsegnare[i]);
                if(ContatoreConsegna != null){
                    // A tool is logged with quantity 1, so findObject(name, 1) can find it.
                    ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().addConsegnato(NomiOggettiDaConsegnare[i], 1);
                }
            }
            
            
        }
        

        // Emptying the queue means the same order is not delivered twice.
        nOggetti = 0;
    }

    private void ConsegnaAttrezzo(string nome){
        for(int i = 0; i < ListaAttrezzi.Length; i++ ){
            // The label "Spaventa-" is matched as the object named SpaventaPasseri.
            if(nome == "Spaventa-")
                nome = "SpaventaPasseri";

            if(ListaAttrezzi[i].transform.name == nome){
                if(nome != "SpaventaPasseri"){
                     // Integer Random.Range(-1, 1) yields -1 or 0, so a tool lands 2 units toward
                     // -z from the courier at its height or one unit lower.
                     ListaAttrezzi[i].transform.position = new Vector3(transform.position.x, transform.position.y + Random.Range(-1, 1), transform.position.z - 2);
                }else{
                    // The scarecrow keeps its own height.
                    ListaAttrezzi[i].transform.position = new Vector3(transform.position.x, ListaAttrezzi[i].transform.position.y, transform.position.z - 2);
                }
               
                Debug.Log("Consegnato " + nome);
                break;
            }
        }   
       
    }
}
