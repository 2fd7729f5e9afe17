/*
 * Runs a step-by-step tutorial whose step number tutState indexes TutorialWindows. Enabling the
 * object starts it: the HUD controls are hidden and each step reveals the one it teaches. Player
 * actions call SwitchViewpoint, ZoomWeapon, HoldBreath, FireWeapon or LockOn, which advance only
 * on their matching step through CloseAndNext; step 6 advances on a 12 second timer instead. Step
 * 9 pauses time and step 10 resumes it and spawns a crime-committing NPC; QuitTutorial or
 * disabling the object restores the controls.
 */
using UnityEngine;
using System.Collections.Generic;
using KGFUtils;

using UnityStandardAssets.CrossPlatformInput;

public class TutorialManager : MonoBehaviour 
{
    public static TutorialManager instance;
    private bool isActive;
    private int tutState;
    /// <summary>
    /// Set by CloseAndNext so the next window crossfades out of the current one; cleared after each
    /// open.
    /// </summary>
    private bool closeCurWindow;


    public List<GameObject> TutorialWindows = new List<GameObject>();
    private GameObject curTutorialWindow;

    public GameObject CrimeBar;
    public GameObject FireButton;
    public GameObject BreathButton;
    public GameObject ZoomButton;
    public GameObject SwitchButton;

    public Node spawnNode;

    public TouchPad TouchPad;


    void OnEnable()
    {
        Init();
        StartTutorial();
    }

    /// <summary>
    /// Restores the HUD controls that StartTutorial hid, whether or not QuitTutorial ran.
    /// </summary>
    void OnDisable()
    {
        CrimeBar.SetActive(true);
        FireButton.SetActive(true);
        BreathButton.SetActive(true);
        ZoomButton.SetActive(true);
        SwitchButton.SetActive(true);
    }

    public void ResetUI()
    {
        foreach (GameObject tut in TutorialWindows)
        {
            tut.SetActive(false);
        }
    }
    
    public void Init()
    {
        instance = this;
    }
    
    public void StartTutorial()
    {
        Debug.Log("StartTutorial");

        // Picks the seventh weapon from the end of the Database list, so that list needs at least
        // seven entries.
        GameManager.instance.player.myWeapon = Database.instance.Weapons[Database.instance.Weapons.Count - 7];
        GameManager.instance.player.weaponFunctions.SetData();

        tutState = 0;
        isActive = true;


        UIManager.instance.InterfaceScreen.SetActive(false);

        foreach (GameObject tut in TutorialWindows)
        {
            tut.SetActive(false);
        }

        CrimeBar.SetActive(false);
        FireButton.SetActive(false);
        BreathButton.SetActive(false);
        ZoomButton.SetActive(false);
        SwitchButton.SetActive(false);

        ShowNextTutorial();
    }

    public void QuitTutorial()
    {
        Debug.Log("QuitTutorial");

        // Stops a pending step-6 timer so it cannot advance a tutorial that has ended.
        CancelInvoke("CloseAndNext");
        isActive = false;
        // Step 9 set timeScale to 0; leaving there restores normal time.
        if (tutState == 9) Time.timeScale = 1;

        TouchPad.gameObject.SetActive(true);

        CrimeBar.SetActive(true);
        FireButton.SetActive(true);
        BreathButton.SetActive(true);
        ZoomButton.SetActive(true);
        SwitchButton.SetActive(true);

        foreach (GameObject tut in TutorialWindows)
        {
            tut.SetActive(false);
        }
    }
    
    public void ShowNextTutorial()
    {
        ResetUI();
        // tutState must stay below TutorialWindows.Count here.
        OpenTutorialWindow(TutorialWindows[tutState]);          
    }

    private void OpenTutorialWindow(GameObject tut)
    {
        // Three fade cases: during a fade transition the current window is hidden at once and the
        // new one faded in; after CloseAndNext the two crossfade; otherwise the new one just fades
        // in.
        if (FadeManager.instance.inTransition)
        {
            if (curTutorialWindow != null) curTutorialWindow.SetActive(false);

            FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
        }
        else if (closeCurWindow)
        {
            FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), tut.GetComponent<CanvasGroup>());
        }
        else
        {
            FadeManager.instance.DoFade(null, tut.GetComponent<CanvasGroup>());
        }

        curTutorialWindow = tut;

        closeCurWindow = false;

        // Each step enables the control it teaches and hides the one from the step before.
        switch (tutState)
        {
            case 0:
                TouchPad.gameObject.SetActive(false);
                break;
            case 1:

                break;
            case 2:
                UIManager.instance.InterfaceScreen.SetActive(true);
                SwitchButton.SetActive(true);
                TouchPad.gameObject.SetActive(true);
                break;
            case 3:
                SwitchButton.SetActive(false);
                ZoomButton.SetActive(true);
                break;
            case 4:
                ZoomButton.SetActive(false);
                BreathButton.SetActive(true);
                break;
            case 5:
                BreathButton.SetActive(false);
                FireButton.SetActive(true);
                TouchPad.gameObject.SetActive(true);
                break;
            case 6:
                FireButton.SetActive(false);
                Invoke("CloseAndNext", 12f);
                TouchPad.gameObject.SetActive(true);
                break;
            case 9:
                TouchPad.gameObject.SetActive(false);
                TouchPad.ForceStop();
                // Time stays stopped until step 10 or QuitTutorial sets timeScale back to 1.
                Time.timeScale = 0.0f;
                TutorialWindows[8].SetActive(false);
                break;
            case 10:
                CrimeBar.SetActive(true);
                FireButton.SetActive(true);
                BreathButton.SetActive(true);
                TouchPad.gameObject.SetActive(true);
                spawnNode.CommitsCrime = true;
                spawnNode.CrimeProbability = 80;
                ObjectiveManager.instance.SpawnNPC(spawnNode);
                Time.timeScale = 1;

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fades the current window out and advances tutState without opening the next window;
    /// ShowNextTutorial has to be called for that.
    /// </summary>
    public void CloseTutorialWindow()
    {
        FadeManager.instance.DoFade(curTutorialWindow.GetComponent<CanvasGroup>(), null);

        tutState++;

        switch (tutState)
        {
            case 6:
                FireButton.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Advances and opens the next window with a crossfade; also the target of the step-6 Invoke,
    /// which finds it by this name.
    /// </summary>
    public void CloseAndNext()
    {
        tutState++;
        closeCurWindow = true;
        ShowNextTutorial();
    }

    public void SwitchViewpoint()
    {

        // Each action handler advances only while the tutorial is active and on its own step
        // (switch 2, zoom 3, breath 4, fire 5, lock on 8), so repeated or early actions are
        // ignored.
        if (!isActive) return;
        if (tutState != 2) return;
        CloseAndNext();
    }

    public void ZoomWeapon()
    {
        if (!isActive) return;
        if (tutState != 3) return;
        CloseAndNext();
    }
    public void HoldBreath()
    {
        if (!isActive) return;
        if (tutState != 4) return;
        CloseAndNext();
    }

    public void FireWeapon()
    {
        if (!isActive) return;
        if (tutState != 5) return;
        CloseAndNext();
    }

    public void LockOn()
    {
        if (!isActive) return;
        if (tutState != 8) return;
        CloseAndNext();
    }

    /// <summary>
    /// Not tied to a step: any stopped crime while active closes the current window.
    /// </summary>
    public void CrimeStopped()
    {
        if (!isActive) return;
        CloseTutorialWindow();
    }
}
