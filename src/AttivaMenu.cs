/*
 * Switches between first-person play, the pause menu and the mission-failed screen by toggling
 * cameras and the player object. It pauses the FirstPersonAIO controller when play stops.
 */
using UnityEngine;

public class AttivaMenu : MonoBehaviour
{
    public GameObject CameraMenu;
    public GameObject FirstPerson;
    public GameObject CameraMissionFailed;
    public GameObject Btn_Resume;
    public bool mission_failed;

    void Update(){
        // GetKey repeats every frame while Escape is held, and it opens the menu with the Resume
        // button.
        if (Input.GetKey(KeyCode.Escape)){
            Btn_Resume.SetActive(true);
            FirstPerson.SetActive(false);
            CameraMissionFailed.SetActive(false);
            CameraMenu.SetActive(true);
            // The pause state is checked first, so ControllerPause is called only when the
            // controller is not yet paused.
            if (!FirstPerson.GetComponent<FirstPersonAIO>().controllerPauseState)
                FirstPerson.GetComponent<FirstPersonAIO>().ControllerPause();
        }

        // The failure screen appears only while the menu camera is off, so an open menu takes
        // precedence.
        if (mission_failed && !CameraMenu.active){
            Btn_Resume.SetActive(false);
            FirstPerson.SetActive(false);
            CameraMenu.SetActive(false);
            CameraMissionFailed.SetActive(true);
            if (!FirstPerson.GetComponent<FirstPersonAIO>().controllerPauseState)
                FirstPerson.GetComponent<FirstPersonAIO>().ControllerPause();
        }
    }

    /// <summary>
    /// Clears the failure flag so the failure screen does not reappear, then shows the menu without
    /// Resume.
    /// </summary>
    public void ReturnMenu(){
        mission_failed = false;
        Btn_Resume.SetActive(false);
        FirstPerson.SetActive(false);
        CameraMissionFailed.SetActive(false);
        CameraMenu.SetActive(true);
            if (!FirstPerson.GetComponent<FirstPersonAIO>().controllerPauseState)
                FirstPerson.GetComponent<FirstPersonAIO>().ControllerPause();
    }
}
