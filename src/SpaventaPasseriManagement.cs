/*
 * Runs a scarecrow. While it is held, it shows its coverage sphere. Once it is put down, every
 * terrain slot in range that is in the "spaventa_passeri" phase moves to "time_4", and the
 * worked-slots counter goes up once for each.
 */
using UnityEngine;

public class SpaventaPasseriManagement : MonoBehaviour
{
    public int area_range = 12;
    private TakeObject takeObject;
    private bool sphere_create = false;
    public GameObject sphere;
    public GameObject CounterSlotsLavorati;

    void Start()
    {
        takeObject = GetComponent<TakeObject>();
        // Multiplies the sphere's scale by area_range on each axis, so its size follows the range
        // set in the inspector.
        sphere.transform.localScale = new Vector3(area_range * sphere.transform.localScale.x, area_range * sphere.transform.localScale.y, area_range * sphere.transform.localScale.z);
        sphere.SetActive(false);
    }

    void Update()
    {
        VisualizzaAreaCopertura();
        // area_range/2 is integer division: 12 gives a radius of 6, and 13 also gives 6.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, area_range/2);
        foreach(var hitCollider in hitColliders)
        {
            GameObject colliderObject = hitCollider.transform.gameObject;
            if(colliderObject.GetComponent<LevelableTerrain>() && colliderObject.GetComponent<LevelableTerrain>().fase == "spaventa_passeri" && !takeObject.in_use)
            {
                // Once the phase changes, the slot no longer matches on later frames, so each slot
                // is counted once.
                colliderObject.GetComponent<LevelableTerrain>().fase = "time_4";
                CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>().addCounterSpaventaPasseri();
            }
        }
    }

    void VisualizzaAreaCopertura()
    {
        if (takeObject.in_use)
        {
            sphere.SetActive(true);
        } else
        {
            sphere.SetActive(false);
        }
    }
}
