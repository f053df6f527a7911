using UnityEngine;

public class ActivateCursor : MonoBehaviour
{
    // Start is called before the first frame update
    public bool visible;
    /// <summary>
    /// Runs once at start, so changing visible afterwards has no effect.
    /// </summary>
    void Start()
    {
        if (visible)
            Cursor.visible = true;
        else
            Cursor.visible = false;
    }

    // Update is called once per frame
    void Update(){
    }
}
