/*
 * Lifts the object to y = 3 whenever it falls below y = -0.5, keeping x and z, so it drops back
 * onto the world.
 */
using UnityEngine;

public class CheckOutOfWorld : MonoBehaviour
{
    private bool out_world;
    // Update is called once per frame
    void Update()
    {

        if(transform.position.y < -0.5f){
            out_world = true;
        }else{
            out_world = false;
        }

        if(out_world){
            transform.position = new Vector3(transform.position.x, 3 , transform.position.z);
        }
    }
}
