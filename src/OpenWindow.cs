using UnityEngine;

//Questo script va associato ad un oggetto su cui posso cliccare
public class OpenWindow : MonoBehaviour
{
    /// <summary>
    /// Either panel may be left null; a null one is skipped.
    /// </summary>
    public GameObject PanelToOpen;
	public GameObject PanelToClose;
    public void openPanel()
    {
		if(PanelToClose != null)
			PanelToClose.SetActive(false); //disattivo l'eventuale pannello aperto
			
        if(PanelToOpen != null)
            PanelToOpen.SetActive(true); //attivo il pannello che interessa
    }
    
}
