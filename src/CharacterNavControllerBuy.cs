/*
 * Sends a customer along a NavMesh to a buy point when the object named Megafono is clicked and
 * the sales area holds plants. The customer buys a random number of them there and walks back. The
 * purchase is counted in ContatoreProdottiComprati. The customer's meshes are hidden while within
 * 0.7 units of the spawn point.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class CharacterNavControllerBuy : MonoBehaviour
{
    /// <summary>
    /// Marker whose position is the buy destination, shown while the customer is on the way.
    /// </summary>
    [SerializeField] private GameObject _targetFeedback = null;
    private NavMeshAgent _navMeshAgent;
    private Animator animator;

    public AudioSource SoundBuy;
    public AudioSource SoundPartenzaVendita;
    public AudioSource SoundGrazie;
    public AudioSource SoundTerminato;
    public GameObject AreaVendita;
    public GameObject camera;
    public AudioSource moneySound;

    // Diciamo al cliente dove andare
    private Vector3 InitialPosition;
    private Vector3 DestinationPosition;
    public GameObject ContatoreComprati;

    public bool can_buy;
    // Start is called before the first frame update
    void Start(){
        _navMeshAgent = GetComponent<NavMeshAgent>();
        if (_targetFeedback != null){
            _targetFeedback.SetActive(false);
        }
        animator = GetComponent<Animator>();
        InitialPosition = transform.position;
        DestinationPosition = _targetFeedback.transform.position;
    }

    void Update(){

        RaycastHit hit;
        // The ray reaches only 1.5 units from the camera, so the megaphone must be close.
        if (Physics.Raycast(camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, 1.5f)){
            // Needs the megaphone clicked, at least one plant in the area and no trip already
            // under way.
            if(hit.transform.name == "Megafono" && hit.transform.gameObject.GetComponent<ObjectClicked>().isClicked && AreaVendita.GetComponent<AreaVendita>().prodotti_da_vendere > 0 && !can_buy){
                if(SoundPartenzaVendita != null)
                    SoundPartenzaVendita.Play();
                _navMeshAgent.SetDestination(DestinationPosition);
                // Stays true until TargetReached sees arrival, so the megaphone cannot restart the
                // trip.
                can_buy = true;
            }   
        }

        
        if (_targetFeedback != null && can_buy){
            // TargetReached does the arrival work, so it runs every frame only during the outward
            // trip.
            _targetFeedback.SetActive(!TargetReached());
        }

        // Distance is never negative, so in effect the customer is hidden within 0.7 units of the
        // start.
        float distance = Vector3.Distance(transform.position, InitialPosition);
        if(distance < 0.7f && distance > -0.7f){
            // rendo invisibile il cliente quando ritorna nel punto iniziale che coincide con la location 
            Invisible(true);
        }else{
            // lo rendo visibile altrimenti
            Invisible(false);
        }
    }

    private bool TargetReached(){
        // Arrival needs the path computed, the remaining distance within the stopping distance,
        // and either no path or zero velocity.
        if (!_navMeshAgent.pathPending){
            if (_navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance){
                if(!_navMeshAgent.hasPath || _navMeshAgent.velocity.sqrMagnitude == 0f){
                    _navMeshAgent.ResetPath();
                    // Clearing can_buy here stops further calls, so the sale happens once per
                    // trip.
                    can_buy = false;

                    if(AreaVendita.GetComponent<AreaVendita>().prodotti_da_vendere > 0){
                        if(SoundBuy != null && SoundGrazie != null){
                            SoundBuy.Play();
                            SoundGrazie.Play();
                        }
                        int n_products = AreaVendita.GetComponent<SellManagement>().BuyNRandomPlants();
                        // BuyNRandomPlants returns how many plants were bought, and that many are
                        // taken off the area's count, e.g. 5 - 2 = 3.
                        AreaVendita.GetComponent<AreaVendita>().prodotti_da_vendere -= n_products;
                        // incremento il numero di prodotti comprati
                        if(ContatoreComprati != null){
                            ContatoreComprati.GetComponent<ContatoreProdottiComprati>().n_comprati = 
                            ContatoreComprati.GetComponent<ContatoreProdottiComprati>().n_comprati + n_products;
                        }
                    }else{
                        // If the area emptied during the walk, nothing is sold and only this sound
                        // plays.
                        if(SoundTerminato != null)
                            SoundTerminato.Play();
                    }

                    // Heads back to the spawn, where Update hides the customer again.
                    _navMeshAgent.SetDestination(InitialPosition);
                    return true;
                }
            }
        }
        
        animator.SetBool("walk", true);
        return false;
    }

    private void Invisible(bool is_invisibile){
        // Only direct children with a SkinnedMeshRenderer are toggled.
        int n_children = transform.childCount;
        for (int i = 0; i < n_children; i++) {
            if(transform.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>() != null){
                transform.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>().enabled = is_invisibile ? false : true; 
            }
        }
    }
}
