/*
 * Starts a level by name through the MainMenu on the object named CameraMenu.
 */
using UnityEngine;

namespace ValneTix.ModernMenu{
public class ExtraLinks : MonoBehaviour {

    public void LoadLevel(string name)
    {
        GameObject.Find("CameraMenu").GetComponent<MainMenu>().NewGame(name);
    }
}
}
