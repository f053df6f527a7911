/*
 * Shows context hints for whatever the player aims at within 1.5 units, and tracks a left-button
 * grab of it. Update casts a ray from the assigned camera through the mouse and stores the aimed
 * Interactable, Shoppable or LevelableTerrain object in objectHit. EnableText then picks which
 * hint objects to show from that object's components and, for terrain, from its fase string.
 * Holding the left button marks both this script and the object's ObjectClicked as clicked, and
 * releasing clears both. While clicked, objectHit is not replaced, so it keeps pointing at the
 * grabbed object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectToClick : MonoBehaviour
{
    public GameObject TextRightMouse;
    public GameObject TextShop;
    public GameObject TextPala;
    public GameObject TextPalaQuadra;
    public GameObject TextRastrello;
    public GameObject TextSeme;
    public GameObject TextAnnaffiatoio;
    public GameObject TextInsetticida;
    public GameObject TextSpaventaPasseri;
    public GameObject TextTime;
    public GameObject TextLeftMouse;
    public GameObject TextTosaerba;
    public GameObject camera;
    /// <summary>
    /// True while the last raycast hit a hint-bearing object; only then can a left press start a
    /// grab.
    /// </summary>
    private bool inMyDirection;
    /// <summary>
    /// Mirrors ObjectClicked.isClicked on objectHit for as long as the left button stays held.
    /// </summary>
    public bool isClicked;
    private GameObject objectHit;
    void Start(){
        // Every hint starts hidden; EnableText only ever turns individual hints on.
        DisableAllText();
    }
    void Update()
    {
        RaycastHit hit;

        if (Physics.Raycast (camera.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition), out hit, 1.5f)){
            if(hit.transform.gameObject.GetComponent<Interactable>() || hit.transform.gameObject.GetComponent<Shoppable>() || hit.transform.gameObject.GetComponent<LevelableTerrain>()){
                // Outside a grab, the aimed object becomes the new objectHit. During a grab this
                // branch is skipped, so the held object stays in objectHit.
                if(isClicked == false){
                    inMyDirection = true;
                    objectHit = hit.transform.gameObject;
                    EnableText(objectHit, true);
                }
                // During a grab, aiming at terrain while holding one of the five named tools shows
                // that terrain's phase hint instead. For example, holding Rastrello over a plot in
                // fase rastrello lights TextRastrello.
                if(isClicked == true &&(hit.transform.gameObject.GetComponent<LevelableTerrain>()&&(objectHit.transform.name == "Pala" || objectHit.transform.name == "PalaPuntaQuadra" || objectHit.transform.name == "Rastrello" || objectHit.transform.name == "Annaffiatoio" || objectHit.transform.name == "Insetticida"))){
                    EnableText(hit.transform.gameObject, true);
                }
            } else {
                // A non-hint hit, or a miss below, clears inMyDirection so no new grab starts. It
                // does not end a grab already under way, because the release branch checks only
                // isClicked.
                inMyDirection = false;
                DisableAllText();
            }
        
        } else {
            {
                inMyDirection = false;
                DisableAllText();
            }
        }
        if(Input.GetMouseButton(0)){
            if(inMyDirection == true){
                // GetMouseButton is true on every held frame, so this repeats each frame;
                // objectHit must carry an ObjectClicked.
                objectHit.GetComponent<ObjectClicked>().isClicked = true;
                // Passing false hides every hint while the object is held.
                EnableText(objectHit, false);
                isClicked = true;
            }
        
        } else {
            // Runs once on release: both flags are cleared, and EnableText with false keeps all
            // hints hidden.
            if(isClicked == true){
                EnableText(objectHit, false);
                ObjectClicked objclick = objectHit.GetComponent<ObjectClicked>();
                isClicked = false;
                objclick.isClicked = false;
            }
        }
    }


    /// <summary>
    /// Hides all hints, then sets the ones matching the object's components to show. Several can be
    /// active at once: an object with both Interactable and Shoppable lights TextLeftMouse and
    /// TextShop. With show false, the net effect is that every hint stays hidden.
    /// </summary>
    private void EnableText(GameObject objectHit, bool show){
        DisableAllText();
        if (objectHit.GetComponent<Interactable>()){
            TextLeftMouse.SetActive(show);
        }
        if (objectHit.GetComponent<Shoppable>()){
            TextShop.SetActive(show);
        }
        if (objectHit.GetComponent<LevelableTerrain>()){
            LevelableTerrain LeveTe = objectHit.GetComponent<LevelableTerrain>();
            // Each fase value maps to one hint. Paired phases such as pala_1 and pala_2 share a
            // hint, and a fase with no match shows no terrain hint.
            if(LeveTe.fase == "pala_1" || LeveTe.fase == "pala_2"){
                TextPala.SetActive(show);
            }
            if(LeveTe.fase == "pala_quadra"){
                TextPalaQuadra.SetActive(show);
            }
            if(LeveTe.fase == "rastrello"){
                TextRastrello.SetActive(show);
            }
            if(LeveTe.fase == "seme"){
                TextSeme.SetActive(show);
            }
            if(LeveTe.fase == "annaffiatoio_1" || LeveTe.fase == "annaffiatoio_2"){
                TextAnnaffiatoio.SetActive(show);
            }
            if(LeveTe.fase == "insetticida"){
                TextInsetticida.SetActive(show);
            }
            if(LeveTe.fase == "spaventa_passeri"){
                TextSpaventaPasseri.SetActive(show);
            }
            if(LeveTe.fase == "time_1" || LeveTe.fase == "time_2" || LeveTe.fase == "time_3" || LeveTe.fase == "time_4"){
                TextTime.SetActive(show);
            }
            if(LeveTe.fase == "raccogli"){
                TextRightMouse.SetActive(show);
            }
            if(LeveTe.fase == "tosaerba"){
                TextTosaerba.SetActive(show);
            }
        }
        
    }

    private void DisableAllText(){
        TextRightMouse.SetActive(false);
        TextLeftMouse.SetActive(false);
        TextShop.SetActive(false);
        TextPala.SetActive(false);
        TextPalaQuadra.SetActive(false);
        TextRastrello.SetActive(false);
        TextSeme.SetActive(false);
        TextAnnaffiatoio.SetActive(false);
        TextInsetticida.SetActive(false);
        TextSpaventaPasseri.SetActive(false);
        TextTosaerba.SetActive(false);
        TextTime.SetActive(false);
    }
}
