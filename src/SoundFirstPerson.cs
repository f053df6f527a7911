/*
 * Plays footstep audio from the Rigidbody's speed: walk above 2 and run above 3, so both play
 * together above 3. Each flag stops Play from restarting its clip every frame. Stop is called
 * every frame the speed is at or below that clip's threshold.
 */
using UnityEngine;

public class SoundFirstPerson : MonoBehaviour
{
    public AudioSource walk;
    public AudioSource run;
    private Rigidbody rb;
    private bool audio_start_walk = false;
    private bool audio_start_run = false;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (rb.velocity.magnitude > 2f && !audio_start_walk)
        {
            walk.Play();
            audio_start_walk = true;
        }
        else if (rb.velocity.magnitude <= 2f)
        {
            audio_start_walk = false;
            walk.Stop();
        }

        if(rb.velocity.magnitude > 3f && !audio_start_run)
        {
            run.Play();
            audio_start_run = true;
        }
        else if (rb.velocity.magnitude <= 3f)
        {
            audio_start_run = false;
            run.Stop();
        }
    }
}
