/*
 * Applies the watering can and the insecticide to field tiles under the mouse. While either
 * particle effect reports in_use, a ray from the cursor through the main camera looks for a
 * LevelableTerrain within 1.5 units. A tile whose fase matches the tool gets its counter raised on
 * ContatoreSlotsLavorati. CambiaFase then moves the tile one step along its phase chain. Moving
 * the phase at once keeps a held tool from counting the same tile again on the next frame.
 */
using UnityEngine;

public class ManagePlant : MonoBehaviour
{
    ParticlesActivator annaffiatoio_particles;
    ParticlesActivator insetticida_particles;
    public GameObject Annaffiatoio_particles;
    public GameObject Insetticida_particles;
    /// <summary>
    /// Holds the ContatoreSlotsLavorati that records each treated tile.
    /// </summary>
    public GameObject CounterSlotsLavorati;

    void Start()
    {
        annaffiatoio_particles = Annaffiatoio_particles.GetComponent<ParticlesActivator>();
        insetticida_particles = Insetticida_particles.GetComponent<ParticlesActivator>();
    }

    void Update()
    {
        // Nothing is cast unless a tool is in use; both tools can be active together, and each
        // then casts the same ray on its own.
        if (insetticida_particles.in_use || annaffiatoio_particles.in_use)
        {
            RaycastHit hit;
            Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            if (insetticida_particles.in_use)
            {
                // 1.5 is the reach, so tiles farther from the camera are ignored.
                if (Physics.Raycast(ray, out hit, 1.5f))
                {
                    if (hit.transform.gameObject.GetComponent<LevelableTerrain>())
                    {
                        // Insecticide counts only on tiles in the insecticida phase; any other
                        // phase is left alone.
                        if (hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "insetticida")
                        {
                            CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterInsetticida();
                            CambiaFase(hit.transform.gameObject);
                        }
                    }
                }
            }
            if (annaffiatoio_particles.in_use)
            {
                if (Physics.Raycast(ray, out hit, 1.5f))
                {
                    if (hit.transform.gameObject.GetComponent<LevelableTerrain>())
                    {
                        // Watering works on two phases, and the phase picks the counter:
                        // annaffiatoio_1 raises the first counter and annaffiatoio_2 the second.
                        if (hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "annaffiatoio_1" || hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "annaffiatoio_2")
                        {
                            if (hit.transform.gameObject.GetComponent<LevelableTerrain>().fase == "annaffiatoio_1")
                            {
                                CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterAnnaffiatoio1();
                            }
                            else
                            {
                                CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterAnnaffiatoio2();
                            }
                            // Advancing right after counting means the next frame sees time_1 or
                            // time_3, so the tile is not counted twice.
                            CambiaFase(hit.transform.gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances fase one step along tosaerba, rastrello, pala_quadra, pala_1, seme, annaffiatoio_1,
    /// time_1, insetticida, time_2, annaffiatoio_2, time_3, spaventa_passeri, time_4, pala_2,
    /// raccogli. The checks run from the end of the chain backwards so that each call moves exactly
    /// one step. For example, seme passes the earlier checks, becomes annaffiatoio_1 and matches no
    /// later check. In forward order, each new value would match the next test and run on to
    /// raccogli.
    /// </summary>
    void CambiaFase(GameObject hitObject)
    {
        LevelableTerrain t = hitObject.GetComponent<LevelableTerrain>();
        if(t.fase == "pala_2")
        {
            t.fase = "raccogli";
        }
        if (t.fase == "time_4")
        {
            t.fase = "pala_2";
        }
        if (t.fase == "spaventa_passeri")
        {
            t.fase = "time_4";
        }
        if (t.fase == "time_3")
        {
            t.fase = "spaventa_passeri";
        }
        if (t.fase == "annaffiatoio_2")
        {
            t.fase = "time_3";
        }
        if (t.fase == "time_2")
        {
            t.fase = "annaffiatoio_2";
        }
        if (t.fase == "insetticida")
        {
            t.fase = "time_2";
        }
        if (t.fase == "time_1")
        {
            t.fase = "insetticida";
        }
        if (t.fase == "annaffiatoio_1")
        {
            t.fase = "time_1";
        }
        if (t.fase == "seme")
        {
            t.fase = "annaffiatoio_1";
        }
        if (t.fase == "pala_1")
        {
            t.fase = "seme";
        }
        if (t.fase == "pala_quadra")
        {
            t.fase = "pala_1";
        }
        if (t.fase == "rastrello")
        {
            t.fase = "pala_quadra";
        }
        // Phases outside the chain, raccogli included, leave fase unchanged.
        if (t.fase == "tosaerba")
        {
            t.fase = "rastrello";
        }
    }
}
