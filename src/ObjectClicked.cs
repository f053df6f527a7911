using UnityEngine;

/// <summary>
/// Holds the clicked flag that other scripts read; while it is set, HelpSlot is hidden.
/// </summary>
public class ObjectClicked : MonoBehaviour
{
    public bool isClicked;
    public GameObject HelpSlot;
    // Start is called before the first frame update
    void Start()
    {
        isClicked = false;
    }

    // Update is called once per frame
    void Update()
    {
        // HelpSlot is optional, and with none assigned the script only keeps the flag.
        if (HelpSlot != null)
        {
            if (isClicked)
            {
                HelpSlot.SetActive(false);
            }
        }
    }
}
