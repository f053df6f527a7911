/*
 * Opens a book view when its ObjectClicked is clicked while the courier can buy. It pauses and
 * hides the player, swaps to an animated book camera and shows the shop panel two seconds later.
 * When the click flag is cleared, it animates back and restores the player after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraBook : MonoBehaviour
{
    private ObjectClicked clicked_obj;
    private TrattoreAnimation corriere;
    private Animator animator;

    public Camera MainCamera;
    public Camera BookCamera;
    public GameObject FirstPerson;
    public GameObject Corriere;
    public GameObject PanelShop;

    public AudioSource SoundOpen;
    public AudioSource SoundClose;

    /// <summary>
    /// Edge detector: true while the book is open, so each open and close runs once per change of
    /// isClicked.
    /// </summary>
    private bool select;
    // Start is called before the first frame update
    void Start()
    {
        // Per utilizzare oggetti già presenti nel gioco
        clicked_obj = GetComponent<ObjectClicked>();
        // Per poter settare i valori all'interno degli Animator
        animator = BookCamera.GetComponent<Animator>();
        corriere = Corriere.GetComponent<TrattoreAnimation>();

        // Starts with the main camera's listener as the only active one.
        BookCamera.enabled = false;
        BookCamera.GetComponent<AudioListener>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        ZoomCameraAnimation();
    
    }

    // zoom in camera per l'apertura libro
    void ZoomCameraAnimation(){
        
        if(clicked_obj.isClicked && !select && corriere.can_buy){
            
            if(!FirstPerson.GetComponent<FirstPersonAIO>().controllerPauseState)
                FirstPerson.GetComponent<FirstPersonAIO>().ControllerPause();

            FirstPerson.SetActive(false);
            MainCamera.enabled = false;
            BookCamera.enabled = true;
            BookCamera.GetComponent<AudioListener>().enabled = true;
            animator.SetBool("camera_book", true);
            select = true;
            // The shop panel's money is refreshed before it is shown.
            PanelShop.GetComponent<ShopInitialPanel>().AggiornaDenaro();
            StartCoroutine(waitAnimationOpen(2));
        }

        if(!clicked_obj.isClicked && select){
            animator.SetBool("camera_book", false);
            select = false;
            StartCoroutine(waitAnimationClose(2));
        }       
    }

    IEnumerator waitAnimationClose(float seconds)
    {
        SoundClose.Play();
        yield return new WaitForSeconds(seconds);
        BookCamera.GetComponent<AudioListener>().enabled = false;
        BookCamera.enabled = false;

        // Unpauses only if still paused, then re-enables the player and main camera.
        if(FirstPerson.GetComponent<FirstPersonAIO>().controllerPauseState)
            FirstPerson.GetComponent<FirstPersonAIO>().ControllerPause();
        FirstPerson.SetActive(true);
        MainCamera.enabled = true;
    }

    IEnumerator waitAnimationOpen(float seconds)
    {
        SoundOpen.Play();
        yield return new WaitForSeconds(seconds);
        // Shows the first child of the object named CanvasShop once the open animation has played.
        GameObject.Find("CanvasShop").transform.GetChild(0).gameObject.SetActive(true);
    }

}
