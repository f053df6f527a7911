/*
 * Spins a wheel from its parent Rigidbody's speed, around the axis named "x", "y" or "z"; any
 * other value leaves it still.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    private Rigidbody rb;
    public string axis_rotation;

    // Start is called before the first frame update
    void Start()
    {
        // The Rigidbody is read from the parent, so this component must sit on a child of the
        // moving body.
        rb = transform.parent.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Above 0.85 the wheel turns 150 degrees per second for each unit of speed; for example,
        // speed 2 gives 300 degrees per second.
        if (rb.velocity.magnitude > 0.85f)
        {
            if(axis_rotation == "x")
            {
                transform.Rotate(rb.velocity.magnitude * 150f * Time.deltaTime, 0f, 0f);
            }
            if(axis_rotation == "y")
            {
                transform.Rotate(0f, rb.velocity.magnitude * 150f * Time.deltaTime, 0f);
            }
            if (axis_rotation == "z")
            {
                transform.Rotate(0f, 0f, rb.velocity.magnitude * 150f * Time.deltaTime);
            }
        }
        // Between 0.3 and 0.85 it turns the opposite way at the same rate; at 0.3 or below it does
        // not turn.
        if (rb.velocity.magnitude > 0.3f)
        {
            if (rb.velocity.magnitude <= 0.85f)
            {
                if (axis_rotation == "x")
                {
                    transform.Rotate(-rb.velocity.magnitude * 150f * Time.deltaTime, 0f, 0f);
                }
                if (axis_rotation == "y")
                {
                    transform.Rotate(0f, -rb.velocity.magnitude * 150f * Time.deltaTime, 0f);
                }
                if (axis_rotation == "z")
                {
                    transform.Rotate(0f, 0f, -rb.velocity.magnitude * 150f * Time.deltaTime);
                }
            }
        }
    }
}
