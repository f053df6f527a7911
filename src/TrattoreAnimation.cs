/*
 * Runs the tractor's trip to the house and back. Setting to_home or to_return starts a coroutine
 * that sets the same bool on the body and wheel animators, opens the doors, waits 30 seconds and
 * then closes them. can_buy is false from departure until the return ends. wait_to_take is true
 * between arrival and the next return. Update moves both doors toward their open or closed heights
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrattoreAnimation : MonoBehaviour
{
    private Animator animator;
    private Animator animator_wheel;
    public GameObject portone_entrata;
    public GameObject portone_uscita;
    public AudioSource sound_trattore;
    public AudioSource sound_clacson;
    public GameObject wheelAnimator;
    private float speed_door = 2f;
    public bool to_home = false;
    public bool to_return = false;
    public bool wait_to_take = false;
    private bool open_door = false;

    //pagato
    public bool can_buy = true;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        animator_wheel = wheelAnimator.GetComponent<Animator>();
        // Both animators start with both bools off, so neither trip plays on load.
        animator.SetBool("trattore_to_house", false);
        animator.SetBool("trattore_return", false);
        animator_wheel.SetBool("trattore_to_house", false);
        animator_wheel.SetBool("trattore_return", false);
    }

    // Update is called once per frame
    void Update()
    {
        if (to_home) {
            // The coroutine clears to_home before its first yield, so one request starts one
            // coroutine; the same holds for to_return.
            StartCoroutine(waitAnimationToHouse(30f));
        }
        if (to_return) {
            StartCoroutine(waitAnimationReturn(30f));
        }

        // MoveTowards at 2 units per second: the rise of 2.43 from y 0.97 to 3.4 takes about 1.2
        // seconds.
        if (open_door){
            portone_entrata.transform.localPosition = Vector3.MoveTowards(portone_entrata.transform.localPosition,
                new Vector3(-0.63f, 3.4f, -3.22f),
                speed_door * Time.deltaTime);

            portone_uscita.transform.localPosition = Vector3.MoveTowards(portone_uscita.transform.localPosition,
            new Vector3(-0.58f, 3.4f, -3.25f),
            speed_door * Time.deltaTime);
        }else{
            portone_entrata.transform.localPosition = Vector3.MoveTowards(portone_entrata.transform.localPosition,
                new Vector3(-0.63f, 0.97f, -3.22f),
                speed_door * Time.deltaTime);

            portone_uscita.transform.localPosition = Vector3.MoveTowards(portone_uscita.transform.localPosition,
            new Vector3(-0.58f, 0.97f, -3.25f),
            speed_door * Time.deltaTime);
        }
    }

    public IEnumerator waitAnimationToHouse(float seconds)
    {
        sound_trattore.Play();
        open_door = true;
        to_home = false;
        can_buy = false;
        animator.SetBool("trattore_to_house", true);
        animator_wheel.SetBool("trattore_to_house", true);
        yield return new WaitForSeconds(seconds);
        sound_clacson.Play();
        open_door = false;
        // Marks that the tractor is now waiting at the house, until the return starts.
        wait_to_take = true;
        animator.SetBool("trattore_to_house", false);
        animator_wheel.SetBool("trattore_to_house", false);
    }
    public IEnumerator waitAnimationReturn(float seconds)
    {
        open_door = true;
        to_return = false;
        wait_to_take = false;
        animator.SetBool("trattore_return", true);
        animator_wheel.SetBool("trattore_return", true);
        yield return new WaitForSeconds(seconds);
        sound_trattore.Stop();
        open_door = false;
        // can_buy becomes true only here, so another purchase has to wait for the whole return.
        can_buy = true;
        animator.SetBool("trattore_return", false);
        animator_wheel.SetBool("trattore_return", false);
    }
}
