/*
 * Drives a tool's particle emission and looping sound from the tool object it is parented to.
 * Start reads the parent's TakeObject and turns emission off. Each Update picks a rule by the
 * parent's name and sets in_use, emission and audio_start. It then starts or stops the sound only
 * when audio_start differs from what is already playing.
 */
using UnityEngine;

public class ParticlesActivator : MonoBehaviour
{
    private ParticleSystem.EmissionModule particles;
    private TakeObject obj_hand;
    public GameObject grilletto_insetticida;
    public AudioSource sound;
    /// <summary>
    /// audio_start is the wanted sound state for this frame and audio_in_play is the actual one;
    /// comparing the pair makes Play and Stop fire only on changes.
    /// </summary>
    private bool audio_start;
    private bool audio_in_play;
    public bool in_use;

    private Vector3 oldPosition;

    void Start()
    {
        GameObject GameObjectHand = this.transform.parent.gameObject;
        obj_hand = GameObjectHand.GetComponent<TakeObject>();
        particles = GetComponent<ParticleSystem>().emission;
        particles.enabled = false; 
    }
    void Update()   
    {
        if(this.transform.parent.transform.name == "Tosaerba"){
            if(obj_hand.in_use){
                in_use = true;
                particles.enabled = true;
                audio_start = true;
            } else{
                in_use = false;
                particles.enabled = false;
                audio_start = false;
            }
        }

        if(this.transform.parent.transform.name == "Insetticida"){
            // The sprayer also needs the right button held. Its trigger object tilts -20° on x
            // while spraying and returns to 0 otherwise.
            if(obj_hand.in_use && Input.GetMouseButton(1)){
                grilletto_insetticida.transform.localRotation = Quaternion.Euler(-20.0f, 0f, 0f);
                in_use = true;
                particles.enabled = true;
                audio_start = true;
            }else{
                grilletto_insetticida.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                in_use = false;
                particles.enabled = false;
                audio_start = false;
            }
        }

        if(this.transform.parent.transform.name == "Annaffiatoio"){
            // Pours only when tilted. eulerAngles.z lies in 0–360, so z = 30 pours, while z = 90
            // or z = 350 does not.
            if(obj_hand.in_use && this.transform.eulerAngles.z < 60f){
                in_use = true;
                particles.enabled = true;
                audio_start = true;
            }else{
                in_use = false;
                particles.enabled = false;
                audio_start = false;
            }
        }

        if(this.transform.parent.transform.name == "Carriola"){
            if(obj_hand.in_use){
                in_use = true;
                particles.enabled = true;
                // Emits whenever held, but sounds only if it moved more than 0.0001 units since
                // the previous frame; oldPosition is refreshed every frame under this parent.
                if(Vector3.Distance(this.transform.position, oldPosition) > 0.0001f){
                    audio_start = true;
                }else{
                    audio_start = false;
                }
            }else{
                in_use = false;
                particles.enabled = false;
                audio_start = false;
            }
            oldPosition = this.transform.position;
        }

        if(audio_start && !audio_in_play){
            sound.Play();
            audio_in_play = true;
        }
        if(!audio_start && audio_in_play){
            sound.Stop();
            audio_in_play = false;
        }
    }
}
