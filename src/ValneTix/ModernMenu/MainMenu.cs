using UnityEngine;
using UnityEngine.SceneManagement;

namespace ValneTix.ModernMenu{
public class MainMenu : MonoBehaviour {

    public void NewGame(string name)
    {
        SceneManager.LoadScene(name);
    }
}
}
