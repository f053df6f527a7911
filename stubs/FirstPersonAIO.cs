// Stand-in for the FirstPersonAIO asset, the first-person controller: pause, speeds and walking
// from W/A/S/D on its Rigidbody. Written from the scripts' calls; it does not turn with the mouse.
using UnityEngine;

public class FirstPersonAIO : MonoBehaviour
{
    public bool controllerPauseState;
    public float walkSpeed = 3f;
    public float sprintSpeed = 4f;
    public float mouseSensitivity = 4f;

    /// <summary>Switches the pause; the cursor shows while paused.</summary>
    public void ControllerPause()
    {
        controllerPauseState = !controllerPauseState;
        Cursor.visible = controllerPauseState;
    }

    void FixedUpdate()
    {
        var body = GetComponent<Rigidbody>();
        float forward = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
        float right = (Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0);
        if (controllerPauseState || (forward == 0 && right == 0))
        {
            body.velocity = Vector3.zero;
            return;
        }
        float speed = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? sprintSpeed : walkSpeed;
        double yaw = transform.eulerAngles.y * System.Math.PI / 180;
        var direction = new Vector3((float)(System.Math.Sin(yaw) * forward + System.Math.Cos(yaw) * right), 0,
            (float)(System.Math.Cos(yaw) * forward - System.Math.Sin(yaw) * right));
        body.velocity = direction / direction.magnitude * speed;
    }
}
