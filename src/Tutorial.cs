/*
 * Runs the tutorial as a chain of steps, each with an int state: 0 while waiting for its action, 1
 * once the action is seen and the win sound plays, and -1 after a helper click acknowledges it. A
 * step's action is accepted only when the previous step is -1, so steps complete strictly in
 * order. A helper click on a step at 1 advances n_tutorial and opens the next panel through
 * OpenPanel, which also pauses the player controller. A click on a step still at 0 reopens the
 * current panel. When the last step, the purchase count, reaches 1, MissionCompleted shows the
 * closing texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Value that the slot counters and the purchase count must reach for their steps.
    /// </summary>
    public int nslots_da_lavorare;
    public GameObject CounterSlotsLavorati;
    ContatoreSlotsLavorati Counter;
    public GameObject ContatoreConsegna;
    public GameObject ContatoreVendita;
    public AudioSource win;
    public GameObject Aiutante;
    ObjectClicked aiutante;
    bool aiutante_selected = false;
    public TMP_Text MissionTextComplete;
    public TMP_Text MissionInfoTextComplete;
    public GameObject FirstPerson;
    public GameObject PanelTutorial;
    /// <summary>
    /// Needs at least 18 entries. n_tutorial starts at 0, rises once for the opening click and once
    /// for each of the 16 steps from WASD to pala2, and so reaches index 17.
    /// </summary>
    public GameObject[] TutorialPanels;
    /// <summary>
    /// Index of the panel for the current step; it only grows, one per acknowledged step.
    /// </summary>
    int n_tutorial = 0;
    public GameObject MainMenu;
    AttivaMenu MissionComplete;
    /// <summary>
    /// Goes only from 0 to 1; it gates the WASD step in place of a -1 state.
    /// </summary>
    int ok_inizio_aiutante = 0;
    /// <summary>
    /// Step states run 0 (pending), 1 (action done, waiting for a click) and -1 (acknowledged, next
    /// panel opened).
    /// </summary>
    int ok_wasd = 0;
    int ok_sprint = 0;
    int ok_f = 0;
    int ok_q = 0;
    int ok_tosaerba = 0;
    int ok_rastrello = 0;
    int ok_pala1 = 0;
    int ok_inventario = 0;
    int ok_shop = 0;
    int ok_seme = 0;
    int ok_palaquadra = 0;
    int ok_annaffiatoio1 = 0;
    int ok_insetticida = 0;
    int ok_annaffiatoio2 = 0;
    int ok_spaventapasseri = 0;
    int ok_pala2 = 0;
    int ok_vendi = 0;

    // Start is called before the first frame update
    void Start()
    {
        Counter = CounterSlotsLavorati.GetComponent<ContatoreSlotsLavorati>();
        MissionComplete = MainMenu.GetComponent<AttivaMenu>();
        aiutante = Aiutante.GetComponent<ObjectClicked>();
        // The first panel, index 0, opens after 1 second.
        StartCoroutine(OpenStartPanel(1f));
    }

    // Update is called once per frame
    void Update()
    {
        // The first helper click moves from panel 0 to panel 1 with no action needed.
        if (aiutante.isClicked && ok_inizio_aiutante == 0)
        {
            ok_inizio_aiutante = 1;
            n_tutorial += 1;
            OpenPanel(TutorialPanels[n_tutorial]);
            win.Play();
        }
        // Movement counts only after that first click; holding any one of W, A, S or D is enough.
        if ((Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D)) && ok_inizio_aiutante == 1 && ok_wasd == 0)
        {
            ok_wasd = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_wasd != -1)
        {
            // A click while the step is at 1 closes it at -1 and moves on; for WASD n_tutorial
            // goes from 1 to 2.
            if (ok_wasd == 1)
            {
                ok_wasd = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            // While the step is pending, a click reopens the current panel. The latch limits this
            // to once per click, and the check on the previous step keeps later steps from
            // reacting early.
            if (ok_wasd == 0 && ok_inizio_aiutante == 1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        // Sprint uses GetKeyDown, so shift must be pressed while this step is open; a key already
        // held from before does not count.
        if ((Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)) && ok_wasd == -1 && ok_sprint == 0)
        {
            ok_sprint = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_sprint != -1)
        {
            if (ok_sprint == 1)
            {
                ok_sprint = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_sprint == 0 && ok_wasd == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        // F and Q use GetKey, so holding the key once the previous step is -1 is enough.
        if (Input.GetKey(KeyCode.F) && ok_sprint == -1 && ok_f == 0)
        {
            ok_f = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_f != -1)
        {
            if (ok_f == 1)
            {
                ok_f = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_f == 0 && ok_sprint == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Input.GetKey(KeyCode.Q) && ok_f == -1 && ok_q == 0)
        {
            ok_q = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_q != -1)
        {
            if (ok_q == 1)
            {
                ok_q = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_q == 0 && ok_f == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        // From here on, steps read the slot counters, so work done earlier already counts on the
        // first frame the previous step reaches -1.
        if (Counter.n_tosaerba >= nslots_da_lavorare && ok_q == -1 && ok_tosaerba == 0)
        {
            ok_tosaerba = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_tosaerba != -1)
        {
            if (ok_tosaerba == 1)
            {
                ok_tosaerba = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_tosaerba == 0 && ok_q == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Counter.n_rastrello >= nslots_da_lavorare && ok_tosaerba == -1 && ok_rastrello == 0)
        {
            ok_rastrello = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_rastrello != -1)
        {
            if (ok_rastrello == 1)
            {
                ok_rastrello = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_rastrello == 0 && ok_tosaerba == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Counter.n_pala1 >= nslots_da_lavorare && ok_rastrello == -1 && ok_pala1 == 0)
        {
            ok_pala1 = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_pala1 != -1)
        {
            if (ok_pala1 == 1)
            {
                ok_pala1 = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_pala1 == 0 && ok_rastrello == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Input.GetKey(KeyCode.I) && ok_pala1 == -1 && ok_inventario == 0)
        {
            ok_inventario = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_inventario != -1)
        {
            if (ok_inventario == 1)
            {
                ok_inventario = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_inventario == 0 && ok_pala1 == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        // The shop step holds while findObject reports true for Carota with argument 8, once the
        // inventory step is -1.
        if (ContatoreConsegna.GetComponent<ContatoreOggettiConsegnati>().findObject("Carota", 8) && ok_inventario == -1 && ok_shop == 0)
        {
            ok_shop = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_shop != -1)
        {
            if (ok_shop == 1)
            {
                ok_shop = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_shop == 0 && ok_inventario == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        // Same pattern for seeds: n_seme must reach nslots_da_lavorare once the shop step is
        // closed.
        if (Counter.n_seme >= nslots_da_lavorare && ok_shop == -1 && ok_seme == 0)
        {
            ok_seme = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_seme != -1)
        {
            if (ok_seme == 1)
            {
                ok_seme = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_seme == 0 && ok_shop == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Counter.n_palaquadra >= nslots_da_lavorare && ok_seme == -1 && ok_palaquadra == 0)
        {
            ok_palaquadra = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_palaquadra != -1)
        {
            if (ok_palaquadra == 1)
            {
                ok_palaquadra = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_palaquadra == 0 && ok_seme == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Counter.n_annaffiatoio1 >= nslots_da_lavorare && ok_palaquadra == -1 && ok_annaffiatoio1 == 0)
        {
            ok_annaffiatoio1 = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_annaffiatoio1 != -1)
        {
            if (ok_annaffiatoio1 == 1)
            {
                ok_annaffiatoio1 = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_annaffiatoio1 == 0 && ok_palaquadra == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        // The insecticide step waits for the first watering step; ManagePlant raises these
        // counters in the same order.
        if (Counter.n_insetticida >= nslots_da_lavorare && ok_annaffiatoio1 == -1 && ok_insetticida == 0)
        {
            ok_insetticida = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_insetticida != -1)
        {
            if (ok_insetticida == 1)
            {
                ok_insetticida = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_insetticida == 0 && ok_annaffiatoio1 == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Counter.n_annaffiatoio2 >= nslots_da_lavorare && ok_insetticida == -1 && ok_annaffiatoio2 == 0)
        {
            ok_annaffiatoio2 = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_annaffiatoio2 != -1)
        {
            if (ok_annaffiatoio2 == 1)
            {
                ok_annaffiatoio2 = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_annaffiatoio2 == 0 && ok_insetticida == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Counter.n_spaventapasseri >= nslots_da_lavorare && ok_annaffiatoio2 == -1 && ok_spaventapasseri == 0)
        {
            ok_spaventapasseri = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_spaventapasseri != -1)
        {
            if (ok_spaventapasseri == 1)
            {
                ok_spaventapasseri = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_spaventapasseri == 0 && ok_annaffiatoio2 == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        if (Counter.n_pala2 >= nslots_da_lavorare && ok_spaventapasseri == -1 && ok_pala2 == 0)
        {
            ok_pala2 = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_pala2 != -1)
        {
            if (ok_pala2 == 1)
            {
                ok_pala2 = -1;
                n_tutorial += 1;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
            if (ok_pala2 == 0 && ok_spaventapasseri == -1 && !aiutante_selected)
            {
                aiutante_selected = true;
                OpenPanel(TutorialPanels[n_tutorial]);
            }
        }
        // The last step compares purchases with nslots_da_lavorare. It has no -1 state and no
        // branch that advances a panel; a click while it is pending only reopens the current
        // panel.
        if (ContatoreVendita.GetComponent<ContatoreProdottiComprati>().n_comprati >= nslots_da_lavorare && ok_pala2 == -1 && ok_vendi == 0)
        {
            ok_vendi = 1;
            win.Play();
        }
        else if (aiutante.isClicked && ok_vendi != -1 && ok_vendi == 0 && ok_pala2 == -1 && !aiutante_selected)
        {
            OpenPanel(TutorialPanels[n_tutorial]);
            aiutante_selected = true;
        }
        // Clearing the latch after all steps run lets the next click reopen a panel.
        if (!aiutante.isClicked && aiutante_selected)
        {
            aiutante_selected = false;
        }
        // ok_vendi keeps the value 1 once set, and the closing texts appear 3 seconds after it is
        // first reached.
        if (ok_vendi == 1)
        {
            StartCoroutine(MissionCompleted(3f));
        }
    }

    /// <summary>
    /// After the delay, writes the closing texts and sets the mission_failed flag on AttivaMenu.
    /// </summary>
    IEnumerator MissionCompleted(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        MissionTextComplete.text = "-MISSION COMPLETE-";
        MissionInfoTextComplete.text = "Il tutorial è stato completato con successo! Ora hai tutte le conoscenze di base per essere un vero farmer!";
        MissionComplete.mission_failed = true;
    }

    /// <summary>
    /// Opens the panel at the current index, which is 0 unless a click has already moved it during
    /// the wait.
    /// </summary>
    IEnumerator OpenStartPanel(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        OpenPanel(TutorialPanels[n_tutorial]);
    }

    /// <summary>
    /// Hides every tutorial panel; OpenPanel calls it before showing the chosen one.
    /// </summary>
    void DisablePanels()
    {
        for (int i = 0; i < TutorialPanels.Length; i++)
        {
            TutorialPanels[i].SetActive(false);
        }
    }
    /// <summary>
    /// Shows the tutorial container, hides every panel, then shows only Panel, so one panel is
    /// visible at a time. A null Panel leaves the container shown but empty and skips the pause.
    /// ControllerPause is called only when FirstPerson is set and controllerPauseState is false.
    /// </summary>
    void OpenPanel(GameObject Panel)
    {
        PanelTutorial.SetActive(true);
        DisablePanels();
        if (Panel != null)
        {
            Panel.SetActive(true);
            if (FirstPerson != null && !FirstPerson.GetComponent<FirstPersonAIO>().controllerPauseState)
            {
                FirstPerson.GetComponent<FirstPersonAIO>().ControllerPause();
            }
        }
    }
}
