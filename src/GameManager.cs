/*
 * Controls the lifetime of one play session. StartGame sets up the campaign, player, UI and
 * environment; StopGame tears down mission state; ResetGame runs stop and then start.
 * ShankAnimation places a kill camera beside two actors, fades to black, switches to that camera
 * in the fade callback, and schedules MissionFailed 6.5 seconds later. StopGame cancels that
 * pending call. QuitToMenu freezes time during a loading screen and restores it once the menu is
 * shown.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{

    public static GameManager instance = null;

    public Camera mainCam;
    public Player player;
    public bool GameStarted = false;
    public bool inShank = false;
    public Transform killCam;

    [System.FlagsAttribute]
    [System.Serializable]
    public enum TestEnum
    {
        flag0 = 1,
        flag1 = 2,
        flag2 = 4,
    }

    public LayerMask m_test;

    [System.NonSerialized]
    public float damageInCover;
    [System.NonSerialized]
    public float damageInHalfCover = 0.5f;

    public void Init()
    {
        instance = this;
        // Init needs a Player in the scene, and that player's camera becomes mainCam.
        player = FindObjectOfType(typeof(Player)) as Player;
        mainCam = player.mainCam;

        killCam.gameObject.SetActive(false);
    }

    public void StartGame()
    {
        LevelManager.instance.SetCampaign();
        player.SetData();

        UIManager.instance.ResetUI();

        GameStarted = true;
        inShank = false;

        EnvironmentManager.instance.LoadGame();
    }

    public void NextCampaign()
    {
        
    }

    public void ResetGame()
    {
        killCam.gameObject.SetActive(false);
        player.StopFiring();
        StopGame();
        StartGame();

        // The tutorial restarts on reset only at campaign level 0 and only when a TutorialManager
        // exists.
        if(Account.instance.CampaignLevel == 0 && TutorialManager.instance != null)
        {
            TutorialManager.instance.StartTutorial();
        }
    }

    public void StopGame()
    {
        GameStarted = false;
        // Cancels a MissionFailed scheduled by KillcamComplete, so a stop or reset during the kill
        // cam does not bring up the end screen afterwards.
        CancelInvoke("MissionFailed");
        ObjectiveManager.instance.ClearObjectiveSet();
        player.StopFiring();

        if(LevelManager.instance.DailyMission)
        {
            WaveManager.instance.currSettings.quitGame();
        }

        SoundManager.instance.StopAlarm();
    }

    public void QuitToMenu()
    {
        killCam.gameObject.SetActive(false);
        // A time scale of 0 freezes gameplay while the loading screen plays; the callback sets it
        // back to 1.
        Time.timeScale = 0;
        SoundManager.instance.StopAllMusic();
        LoadingScreen.Instance.LoadFake(QuitToMenuAfterLoadingScreen);
    }

    private void QuitToMenuAfterLoadingScreen()
    {
        instance.StopGame();
        MenuManager.instance.ShowMenu();
        SoundManager.instance.PlayMenu();
        Time.timeScale = 1;
    }

    public void ShankAnimation(Transform source, Transform target)
    {
        // Repeated calls are ignored until StartGame clears inShank.
        if (inShank)
            return;

        inShank = true;

        Vector3 relative = Vector3.Cross(target.transform.position - source.transform.position, source.transform.up);
        // The camera sits at the midpoint of the two actors, 2 units to the side along the cross
        // product and 1 unit up. For example, with the source at the origin, the target at (0,0,4)
        // and up (0,1,0), the cross product is (-4,0,0), so the camera lands at (-2,1,2) and looks
        // at (0,0,2).
        killCam.transform.position = source.transform.position + (target.transform.position - source.transform.position) / 2 + relative.normalized*2 + new Vector3(0,1,0);
        killCam.transform.LookAt(source.transform.position + (target.transform.position - source.transform.position) / 2);

        // The switch to the kill cam waits for the callback, which runs after the black screen has
        // faded in, so the camera cut is hidden.
        FadeManager.instance.DoFade(null , UIManager.instance.BlackScreen.GetComponent<CanvasGroup>(), SetKillCam);
    }

    private void SetKillCam()
    {
        killCam.gameObject.SetActive(true);
        UIManager.instance.InterfaceScreen.SetActive(false);
        FadeManager.instance.DoFade(UIManager.instance.BlackScreen.GetComponent<CanvasGroup>(), null, null);

        KillcamComplete();
    }

    private void KillcamComplete()
    {
        Invoke("MissionFailed",6.5f);
    }

    public void MissionFailed()
    {

        GoogleAnalyticsV3.instance.LogEvent("Mission Failed", "Room " + Account.instance.CampaignLevel.ToString());

        StopGame();
        UIManager.instance.ShowEndScreen(LevelManager.instance.campaignStats, false);
    }
}
