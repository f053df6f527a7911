/*
 * Hides the assigned tutorial panel and resumes the player controller if it is paused.
 */
using UnityEngine;

public class CloseWindowTutorial : MonoBehaviour
{
    public GameObject Panel;
    public GameObject FirstPerson;

    public void closePanel(){
        if(Panel != null){
            Panel.SetActive(false);

            if(FirstPerson != null && FirstPerson.GetComponent<FirstPersonAIO>().controllerPauseState)
                FirstPerson.GetComponent<FirstPersonAIO>().ControllerPause();
        }
    }
}
