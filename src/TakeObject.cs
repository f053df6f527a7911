/*
 * Lets the player pick up an object by clicking it and carry it at the posDestination hold point.
 * A click within 1.5 units parents the object to that point and turns off its gravity and
 * rotation. FixedUpdate then pulls it there by velocity, or Update snaps it there for
 * toPositionate objects. Holding the right mouse button with the spade, square spade or rake
 * shifts the hold point and tilts the tool into a working pose; letting go restores both.
 * leaveObject runs on mouse up, on Escape, or when the object falls 1.5 units behind, and undoes
 * the pickup.
 */
using UnityEngine;

public class TakeObject : MonoBehaviour
{
    public Transform posDestination;
    private bool take = false;
    /// <summary>
    /// Public flag that other scripts read to tell which tool the player is holding.
    /// </summary>
    public bool in_use = false;
    public bool isVehicle = false;
    public bool toPositionate = false; //movimento solo con rotazione
    /// <summary>
    /// True while the tool is in its right-mouse working pose; it also stops the pose shift from
    /// repeating every frame.
    /// </summary>
    public bool changeTerrain = false;

    private FirstPersonAIO playerScript;
    private Rigidbody rb;
    public GameObject HandRight;
    public GameObject HandLeft;

    private float speedFollowTarget = 0.2f;
    /// <summary>
    /// False while the hold point carries the working-pose offset, so the offset is undone exactly
    /// once.
    /// </summary>
    bool basePosition = true;

    [Range (0, 1)]
    private float positionStrength = 1f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Finds the player by scene object name; its walk, sprint and mouse settings are changed
        // for vehicles and reset on release.
        var player = GameObject.Find("FirstPerson-AIO");
        playerScript = player.GetComponent<FirstPersonAIO>();
        if(HandRight != null)
        {
            HandRight.SetActive(false);
        }
        if(HandLeft != null)
        {
            HandLeft.SetActive(false);
        }
    }

    private void OnMouseDown()
    {
        if (hitObject() && !in_use)
        {
            in_use = true;
            if(HandRight != null)
            {
                HandRight.SetActive(true);
            }
            if(HandLeft != null)
            {
                HandLeft.SetActive(true);
            }
            // Layer 9 applies while the object is held and goes back to 0 in leaveObject.
            gameObject.layer = 9;
            rb.useGravity = false;
            rb.angularVelocity = Vector3.zero;
            rb.velocity = Vector3.zero;
            rb.freezeRotation = true;
            // Parenting makes the object move with the hold point between physics steps.
            transform.SetParent(posDestination.transform);
            transform.rotation = posDestination.rotation;
            transform.position = posDestination.position;
            
            // Vehicles keep gravity, and the player is slowed to walk 1, sprint 1.3 and mouse
            // sensitivity 0.7 while holding one; the follow factor rises to 0.3.
            if (isVehicle)
            {
                rb.useGravity = true;
                playerScript.walkSpeed = 1f;
                playerScript.sprintSpeed = 1.3f;
                playerScript.mouseSensitivity = 0.7f;
                speedFollowTarget = 0.3f;
            }
        }
    }

    private void OnMouseUp()
    {
        leaveObject();
    }

    private void FixedUpdate()
    {
        if (in_use)
        {
            if (!toPositionate) {
                Vector3 move = posDestination.position - transform.position;
                // This is the velocity that would close the gap in one step, scaled by
                // speedFollowTarget. Example: fixedDeltaTime 0.02, gap 0.1 and factor 0.2 give 1
                // unit/s, which closes 0.02, a fifth of the gap, per step.
                rb.velocity = (1f / Time.fixedDeltaTime * move * Mathf.Pow(positionStrength, 90f * Time.fixedDeltaTime) * speedFollowTarget);
            }
            // Releases the object when it lags more than 1.5 units behind the hold point.
            if(Vector3.Distance(transform.position, posDestination.position) > 1.5f) {
                leaveObject();
            }
        }
        
        //Controllo esce
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            leaveObject();
        }  
    }

    // Update is called once per frame
    void Update()
    {
        //Controllo esce
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            leaveObject();
        }

        // With toPositionate set, the physics pull is skipped and the object is placed exactly on
        // the hold point each frame.
        if (toPositionate && in_use)
        {
            transform.position = posDestination.position;
            transform.rotation = posDestination.rotation;
        }
        
        // Tools are matched by object name. The hold point moves 0.5 forward and the tool is
        // tilted; changeTerrain then blocks a second shift on later frames.
        if(Input.GetMouseButton(1) && transform.name == "Pala" && in_use == true && changeTerrain == false)
        {
            changeTerrain = true;
            basePosition = false;
            posDestination.localPosition = new Vector3(posDestination.localPosition.x, posDestination.localPosition.y, posDestination.localPosition.z + 0.5f);
            transform.rotation = Quaternion.Euler(posDestination.eulerAngles.x - 90, posDestination.eulerAngles.y - 20, posDestination.eulerAngles.z);
        }
        if(Input.GetMouseButton(1) && transform.name == "PalaPuntaQuadra" && in_use == true && changeTerrain == false)
        {
            changeTerrain = true;
            basePosition = false;
            posDestination.localPosition = new Vector3(posDestination.localPosition.x, posDestination.localPosition.y, posDestination.localPosition.z + 0.5f);
            transform.rotation = Quaternion.Euler(posDestination.eulerAngles.x - 70, posDestination.eulerAngles.y - 20, posDestination.eulerAngles.z);
        }
        // The rake also shifts 0.1 on x and 0.2 on y, which the release reverses.
        if(Input.GetMouseButton(1) && transform.name == "Rastrello" && in_use == true && changeTerrain == false)
        {
            changeTerrain = true;
            basePosition = false;
            posDestination.localPosition = new Vector3(posDestination.localPosition.x - 0.1f, posDestination.localPosition.y + 0.2f, posDestination.localPosition.z + 0.5f);
            transform.rotation = Quaternion.Euler(posDestination.eulerAngles.x + 80, posDestination.eulerAngles.y, posDestination.eulerAngles.z);
        }

        // Letting go of Mouse1 reverses the exact offset each tool applied; basePosition keeps it
        // from being subtracted twice.
        if (!Input.GetMouseButton(1))
        {
            if (transform.name == "Pala" || transform.name == "PalaPuntaQuadra" || transform.name == "Rastrello")
            {
                if (in_use == true && basePosition == false)
                {
                    changeTerrain = false;
                    basePosition = true;
                    if (transform.name == "Pala")
                    {
                        posDestination.localPosition = new Vector3(posDestination.localPosition.x, posDestination.localPosition.y, posDestination.localPosition.z - 0.5f);
                        transform.rotation = posDestination.rotation;
                    }
                    if (transform.name == "PalaPuntaQuadra")
                    {
                        posDestination.localPosition = new Vector3(posDestination.localPosition.x, posDestination.localPosition.y, posDestination.localPosition.z - 0.5f);
                        transform.rotation = posDestination.rotation;
                    }
                    if (transform.name == "Rastrello")
                    {
                        posDestination.localPosition = new Vector3(posDestination.localPosition.x + 0.1f, posDestination.localPosition.y - 0.2f, posDestination.localPosition.z - 0.5f);
                        transform.rotation = posDestination.rotation;
                    }
                }
            }
        }
    }

    //---------Funzioni----------

    bool hitObject()
    {
        RaycastHit hit;
        // The test compares names, so a hit on any object with the same name also counts; the ray
        // reaches 1.5 units.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1.5f) && hit.transform.name == transform.name)
        {
            return true;
        }
        return false;
    }

    void leaveObject()
    {
        // Guarded by in_use, so the repeated calls from mouse up, Escape and the distance check do
        // nothing after the first.
        if (in_use)
        {
            take = false;
            in_use = false;
            changeTerrain = false;
            // Dropped in the working pose: the hold point's offset is undone as on Mouse1 release.
            if (basePosition == false)
            {
                basePosition = true;
                posDestination.localPosition = new Vector3(posDestination.localPosition.x, posDestination.localPosition.y, posDestination.localPosition.z - 0.5f);
                if (transform.name == "Rastrello")
                {
                    posDestination.localPosition = new Vector3(posDestination.localPosition.x + 0.1f, posDestination.localPosition.y - 0.2f, posDestination.localPosition.z);
                }
            }
            if (HandRight != null)
            {
                HandRight.SetActive(false);
            }
            if (HandLeft != null)
            {
                HandLeft.SetActive(false);
            }
            gameObject.layer = 0;
            rb.freezeRotation = false;
            rb.useGravity = true;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;

            transform.parent = null;
            //Ritorno Player a stato base
            playerScript.walkSpeed = 3f;
            playerScript.sprintSpeed = 4f;
            playerScript.mouseSensitivity = 4f;
            // Clears pitch and roll and keeps only the heading; named tools then get their own
            // resting tilt.
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
            if (transform.name == "Rastrello")
            {
                transform.rotation = Quaternion.Euler(20f, transform.eulerAngles.y, 0f);
            }
            if (transform.name == "Pala" || transform.name == "PalaPuntaQuadra")
            {
                transform.rotation = Quaternion.Euler(160f, transform.eulerAngles.y, 0f);
            }
            if (transform.name == "SpaventaPasseri")
            {
                transform.rotation = Quaternion.Euler(-90f, transform.eulerAngles.y, 0f);
                // Stands the scarecrow upright at the hold point's x and z, with y set to -0.05.
                transform.position = new Vector3(posDestination.position.x, -0.05f, posDestination.position.z);
            }
        }
    }
}
