/*
 * Hides the assigned panel. If the button sits under MainPanelShop, it also clears isClicked on
 * BookOpen so the book closes.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour
{
    public GameObject Panel;

    public void closePanel(){
        if(Panel != null){
            Panel.SetActive(false);
            if(transform.parent.name == "MainPanelShop"){
                GameObject.Find("BookOpen").GetComponent<ObjectClicked>().isClicked = false;
            }
        }
    }
}
