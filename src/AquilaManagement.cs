/*
 * Flies an eagle child object from its start position to a randomly chosen registered slot
 * whenever at least one slot is requested. It lands, pecks until no slot is requested any more,
 * then turns around and flies back. Slots are registered through AddSlotsWhereAquilaCanGo, and
 * demand is counted through IncrementSlotsRequired and DecrementSlotsRequired. Update reads that
 * count each frame to choose between flying out and returning. The eagle is hidden whenever it is
 * within 0.1 units of its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AquilaManagement : MonoBehaviour
{
    private GameObject Aquila;
    private Animator animator;
    /// <summary>
    /// Only the first nslots entries are filled, appended by AddSlotsWhereAquilaCanGo.
    /// </summary>
    private GameObject[] Slots = new GameObject[200];

    private int nslots;
    /// <summary>
    /// Slots currently requesting the eagle: above zero it flies out, at zero it flies back.
    /// </summary>
    private int n_attivati;

    private bool aquila_attivata;
    private bool aquila_atterra;
    private bool aquila_becca;

    private float speed_aquila = 1.5f;

    private bool rotate_back;

    public AudioSource sound_volo;

    private GameObject destination;
    private Vector3 partenza;

    // Start is called before the first frame update
    void Start()
    {
        Aquila = transform.Find("Aquila").gameObject;
        animator = Aquila.GetComponent<Animator>();
        partenza = Aquila.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // aquila_attivata stays true until the count falls back to zero, so a target is picked
        // once per outing.
        if(!aquila_attivata && nslots > 0 && n_attivati > 0){
            aquila_attivata = true;
            sound_volo.Play();
            // Integer Random.Range excludes its upper bound, so the index runs from 0 to nslots -
            // 1.
            int randomIndexSlot = Random.Range(0, nslots);

            Transform slot_target = Slots[randomIndexSlot].transform;
            Destroy(destination);
            destination = new GameObject();
            // A slot at (4, 0, 2) gives a landing point of (3.5, 0.1, 2).
            destination.transform.position = new Vector3(slot_target.position.x - 0.5f, slot_target.position.y + 0.1f, slot_target.position.z);

            // Undoes the turn made on the return. The first frame with slots registered and none
            // requested already turns the eagle while it sits hidden at its start, so the first
            // launch turns it back.
            if(rotate_back){
                rotate_back = false;
                Aquila.transform.rotation = Quaternion.Euler(0f, Aquila.transform.rotation.eulerAngles.y + 180f, 0f);
            }
        }

        if(nslots > 0 && n_attivati == 0){
            if(!rotate_back){
                rotate_back = true;
                sound_volo.Play();
                Aquila.transform.rotation = Quaternion.Euler(0f, Aquila.transform.rotation.eulerAngles.y - 180f, 0f);
            }
            // Clearing the pecking state lets the next outing land again.
            aquila_attivata = false;
            aquila_becca = false;
            animator.SetBool("aquila_becca", false);
            
            Aquila.transform.position = Vector3.MoveTowards(Aquila.transform.position, partenza, speed_aquila * Time.deltaTime);
        }

        if(aquila_attivata){
            Aquila.transform.position = Vector3.MoveTowards(Aquila.transform.position, destination.transform.position, speed_aquila* Time.deltaTime);
            
            // The flags stop the coroutine restarting every frame. aquila_becca stays set until
            // the return, so the eagle lands once per outing.
            if(Vector3.Distance(destination.transform.position, Aquila.transform.position) < 1.5f && !aquila_atterra && !aquila_becca){
                StartCoroutine(waitAquilaAtterra(1f));
            }
        }

        // Only the child is deactivated, so this script keeps running and can show the eagle
        // again.
        if(Vector3.Distance(partenza, Aquila.transform.position) < 0.1f ){
            Aquila.SetActive(false);
            sound_volo.Stop();
        }else{
            Aquila.SetActive(true);
        }
    }

    public void AddSlotsWhereAquilaCanGo(GameObject slot)
    {
        Slots[nslots] = slot;
        nslots++;
    }

    public void IncrementSlotsRequired()
    {
        n_attivati++;
    }

    public void DecrementSlotsRequired()
    {
        n_attivati--;
    }

    /// <summary>
    /// Holds the landing animation for the given seconds, then switches to pecking.
    /// </summary>
    IEnumerator waitAquilaAtterra(float seconds)
    {
        aquila_atterra = true;
        animator.SetBool("aquila_atterra", true);
        yield return new WaitForSeconds(seconds);
        sound_volo.Stop();
        animator.SetBool("aquila_atterra", false);
        aquila_atterra = false;
        animator.SetBool("aquila_becca", true);
        aquila_becca = true;
    }
}
