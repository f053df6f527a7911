/*
 * Handles one grass patch. The first time the object named Tosaerba enters its trigger, the patch
 * is flattened and lowered, its BoxCollider removed and the mow counted. The parent terrain's
 * phase moves from tosaerba to rastrello, and particles and sound play for one second. A later
 * Rastrello contact moves the patch from erba_bassa to no_erba.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrassManagement : MonoBehaviour
{
    ParticleSystem.EmissionModule particles_grass;
    AudioSource audio_cut_grass;

    // Slot Counter
    public GameObject CounterSlotsLavorati;

    // Stati possibli di erba: erba alta, erba bassa, no erba
    string fase = "erba_alta";

    // Start is called before the first frame update
    void Start(){
        // Particles come from the first child, and are off until the grass is cut.
        particles_grass = gameObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>().emission;
        particles_grass.enabled = false;
        audio_cut_grass = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other){
        if(other.transform.name == "Tosaerba" && fase == "erba_alta"){
            // x scale drops to 0.03 and the patch sinks 0.25 units, marking it as cut.
            transform.localScale = new Vector3(0.03f, transform.localScale.y, transform.localScale.z);
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.25f, transform.position.z);
            fase = "erba_bassa";
            // With the collider gone, no further trigger events reach this patch.
            Destroy(gameObject.GetComponent<BoxCollider>());
            CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterTosaerba();
            CambiaFaseTosaerbaToRastrello();
            StartCoroutine(AnimationCutGrass(1));
        }
        // Reached only through a collider other than the removed BoxCollider, because this method
        // runs on trigger events.
        if(other.transform.name == "Rastrello" && fase == "erba_bassa"){
            fase = "no_erba";
        }
    }
    IEnumerator AnimationCutGrass(float seconds){
        particles_grass.enabled = true; // riproduco le particelle
        audio_cut_grass.Play(); // riproduco audio taglio erba
        yield return new WaitForSeconds(seconds);
        particles_grass.enabled = false;
        audio_cut_grass.Stop();
    }

    void CambiaFaseTosaerbaToRastrello(){
        LevelableTerrain script = transform.parent.gameObject.GetComponent<LevelableTerrain>();
        // The parent terrain only advances from tosaerba; any other phase is left as it is.
        if(script.fase == "tosaerba"){
            script.fase = "rastrello";
        }
    }
}
