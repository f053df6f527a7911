using UnityEngine;

/// <summary>
/// Has no members; attaching it adds no behaviour.
/// </summary>
public class HelpAiutante : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
