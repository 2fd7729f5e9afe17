/*
 * Runs the in-game HUD and the screens layered over it. ResetUI, called from StartGame, shows the
 * interface, hides the end and pause screens, destroys the crime bars created by AddStatsBar,
 * unzooms, and turns on only the reticle for the equipped scope. The pause and quit methods switch
 * panels and set Time.timeScale; quits freeze time during a fake loading screen and restore it in
 * the callback. While a game runs, FixedUpdate copies the targeted NPC's crime probability into
 * its slider. The fire and reload buttons forward to the player.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{

    /// <summary>
    /// Pairs a cloned crime slider with the gang member it belongs to. ResetUI destroys the slider
    /// objects and then clears the list.
    /// </summary>
    public class NPCStats
    {
        public Slider CrimeBar;
        public GangMember Target;
    }

    public static UIManager instance = null;

    public Transform CrimeBarContainer;
    public GameObject InterfaceScreen;

    public RectTransform crossHair;

    public Image PlayerHealth;
    public Slider PlayerArmor;

    public GameObject UnZoomedUI;
    public GameObject ZoomedUI;
    public GameObject ScopesUI;
    public GameObject DailyIAPs;
    public GameObject WaveScore;

    public GameObject ScannedTarget;
    public Slider TargetCrimeProbability;
    public GangMember targettedNPC;

    public List<NPCStats> npcStats = new List<NPCStats>();
    public Slider crimeBarTemplate;

    public EndScreen EndScreen;
    public GameObject BlackScreen;
    public GameObject PauseScreen;
    public Button retryButton;

    public List<GameObject> Recticles = new List<GameObject>();

    public void Init()
    {
        instance = this;
    }

    void FixedUpdate()
    {
        // No HUD updates happen outside a session, including after StopGame.
        if (GameManager.instance.GameStarted == false)
            return;
        
        if (targettedNPC != null)
        {
            UpdateStatsBars();
        }

    }

    public void ResetUI()
    {
        timeleft = updateInterval;

        InterfaceScreen.SetActive(true);
        EndScreen.gameObject.SetActive(false);
        PauseScreen.gameObject.SetActive(false);

        if(ScannedTarget != null)
            ScannedTarget.SetActive(false);

        MenuManager.instance.TopBar.SetActive(false);


        foreach(NPCStats cur in npcStats)
        {
            // The cloned bar objects are destroyed before the list is cleared, so none are left
            // behind in CrimeBarContainer.
            Destroy(cur.CrimeBar.gameObject);
        }

        npcStats.Clear();

        ToggleZoom(false);

        foreach (GameObject a in Recticles)
        {
            a.SetActive(false);
        }

        // Recticles is indexed by the equipped scope number, so it needs one entry per scope.
        Recticles[GameManager.instance.player.myWeapon.equipedScope].SetActive(true);

        if(TutorialManager.instance != null)
            TutorialManager.instance.ResetUI();
    }

    public void SetDaily(bool state)
    {
        WaveScore.SetActive(state);

    }

    public void ShowPauseScreen()
    {
        PauseScreen.SetActive(true);
        MenuManager.instance.TopBar.SetActive(true);
        InterfaceScreen.SetActive(false);

        // Retry is disabled during a daily mission.
        retryButton.interactable = !LevelManager.instance.DailyMission;

        // A time scale of 0 also stops FixedUpdate while paused; ClosePauseScreen restores 1.
        Time.timeScale = 0;
    }

    public void ClosePauseScreen()
    {
        PauseScreen.SetActive(false);
        MenuManager.instance.TopBar.SetActive(false);
        InterfaceScreen.SetActive(true);
        MenuManager.instance.SettingsMenu.SetActive(false);

        Time.timeScale = 1;

    }

    public void QuitToMenu()
    {
        Time.timeScale = 0;
        SoundManager.instance.StopAllMusic();
        LoadingScreen.Instance.LoadFake(QuitToMenuAfterLoadingScreen);
    }

    private void QuitToMenuAfterLoadingScreen()
    {
        GameManager.instance.StopGame();
        MenuManager.instance.ShowMenu();
        SoundManager.instance.PlayMenu();
        Time.timeScale = 1;
    }

    public void QuitToCustomize()
    {
        Time.timeScale = 0;
        SoundManager.instance.StopAllMusic();
        LoadingScreen.Instance.LoadFake(QuitToCustomizeAfterLoadingScreen);
    }
    private void QuitToCustomizeAfterLoadingScreen()
    {
        GameManager.instance.StopGame();

        MenuManager.instance.ShowMenu();

        SoundManager.instance.PlayMenu();
        Time.timeScale = 1;

        MenuManager.instance.ShowCustomizeMenu();
    }

    public void OpenPauseOptions()
    {
        MenuManager.instance.SettingsMenu.SetActive(true);
    }

    public void ShowEndScreen(LevelManager.CampaignStats stats, bool won)
    {
        InterfaceScreen.SetActive(false);
        EndScreen.ShowEndScreen(stats, won);
    }

    public void HideEndScreen()
    {
        EndScreen.CloseEndScreen();
    }

    public void ToggleZoom(bool toggle)
    {
        // UnZoomedUI is optional and skipped when unassigned, while ZoomedUI and ScopesUI must be
        // assigned.
        if (UnZoomedUI)
            UnZoomedUI.SetActive(!toggle);
        ZoomedUI.SetActive(toggle);
        ScopesUI.SetActive(toggle);
    }

    public void PlayerArmorBar(float currentArmor, float maxArmor)
    {
        // maxValue is set first so that the new value is not clamped to the old range.
        PlayerArmor.maxValue = maxArmor;
        PlayerArmor.value = currentArmor;
    }

    public void AddStatsBar(GangMember target)
    {
        if (crimeBarTemplate == null)
        {
            Debug.LogError("Crime bar template is null!");
            return;
        }

        NPCStats newStats = new NPCStats();

        // The clone is made at the template's position and rotation and then moved under
        // CrimeBarContainer; SetParent keeps its world position by default.
        GameObject crimeBarRef = Instantiate(crimeBarTemplate.gameObject, crimeBarTemplate.transform.position, crimeBarTemplate.transform.rotation);
        crimeBarRef.transform.SetParent(CrimeBarContainer.transform);

        newStats.Target = target;
        newStats.CrimeBar = crimeBarRef.GetComponent<Slider>();

        npcStats.Add(newStats);
    }

    public void UpdateStatsBars()
    {
        TargetCrimeProbability.value = targettedNPC.crimeProbability;
    }


    private float updateInterval = 0.5f;
    private float accum = 0;
    private int frames = 0;
    private float timeleft;
    public Text FPS;
    bool axisSet;

    public void EnemyHealthbar(NPC enemy)
    {

    }



    public void PressReload()
    {
        GameManager.instance.player.Reload();
    }

    public void PressFire()
    {
        GameManager.instance.player.StartFiring();
    }
    public void ReleaseFire()
    {
        GameManager.instance.player.StopFiring();
    }

    public string ConvertToTime(float time)
    {
        // Formats whole minutes and zero-padded seconds: 125.7 gives 2:05.
        return string.Format("{0:0}:{1:00}", Mathf.Floor(time / 60), Mathf.Floor(time % 60));
    }


}
