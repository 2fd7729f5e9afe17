/*
 * Plays the campaign end to end. Each test boots the game with Play.Start, enters a room through
 * menu steps or Play.Room, and advances time with "wait n" steps or Engine.Step. It then checks
 * singleton managers, scene objects, PlayerPrefs and the "Key: value" lines of Play.Screen.
 * Play.Run takes steps such as "Class.Method arg", "wait n" and "touch dx dy". Several tests edit
 * level or weapon data before the room starts, so the room is built from the edited values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests
{
    /// <summary>The members in the order of the room's spawn nodes.</summary>
    const int Criminal = 0, Victim = 1, Talker = 2, Listener = 3, Walker = 4;

    /// <summary>
    /// The index is a position in ObjectiveManager's NPC list, which the constants above take to
    /// follow the room's spawn-node order.
    /// </summary>
    static GangMember Member(int index)
    {
        return ObjectiveManager.instance.NPCs[index].GetComponent<GangMember>();
    }

    [Fact]
    public void ChoosingARoomShowsItAndPlayingItPeoplesIt()
    {
        Play.Start();
        Play.Run("MenuBar.Play", "Campaign2.ButtonClick");
        // Each expected screen line ends in \n, so a longer value such as "The Gym 2" cannot match
        // by prefix.
        Assert.Contains("LevelName: The Gym\n", Play.Screen);
        Assert.Contains("LevelNumber: 2\n", Play.Screen);
        Assert.Contains("Reward_SoftCurrencyText: 300\n", Play.Screen);
        // Star1's fill is compared to 0.1 to three decimal places.
        Assert.Equal(0.1f, LevelSelectionMenu.instance.Star1.fillAmount, 3);

        // Campaign1 is picked and Play starts it. The five NPCs and five stat entries match the
        // five indices the constants name.
        Play.Run("Campaign1.ButtonClick", "MenuBar.Play");
        Assert.Equal("The Yard", LevelManager.instance.currentCampaignLevel.Name);
        Assert.True(GameManager.instance.GameStarted);
        Assert.False(LoadingScreen.Instance.OverLay.activeSelf);
        Assert.Equal(5, ObjectiveManager.instance.NPCs.Count);
        Assert.Equal(5, UIManager.instance.npcStats.Count);
        // Assert.NotEqual uses Equals, which is exact for Vector3, so any movement at all in one
        // second of game time passes.
        Vector3 walker = Member(Walker).transform.position;
        Play.Run("wait 1");
        Assert.NotEqual(walker, Member(Walker).transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShootingTheCriminalWinsTheRoom()
    {
        Play.Start();
        Play.Room(1);
        GangMember criminal = Member(Criminal);
        // Engine.Step(0.1f) runs only a tenth of a second, so the hit marker's colour is read
        // before the two-second wait.
        Session.Tap("Player.FireWeapon");
        Engine.Step(0.1f);
        Assert.Equal(Color.white, GameManager.instance.player.weaponFunctions.hitMarker.color);
        Play.Run("wait 2");

        // After two seconds the victim surrenders, the criminal's animator is off and the win
        // header shows. One shot is counted against a target of two. The win pays 200 soft
        // currency and 50 experience, and unlocks the second room, Campaign[1], both in memory and
        // in PlayerPrefs.
        Assert.Equal(Character.animState.Surrendering, Member(Victim).animationCharacter.curState);
        Assert.False(criminal.animationCharacter.animator.enabled);
        Assert.Contains("Header: All Crimes have been prevented!\n", Play.Screen);
        Assert.Contains("ShotsFiredText: Shots Fired: 1\n", Play.Screen);
        Assert.Contains("ParRewardText: Target Shots: 2\n", Play.Screen);
        Assert.Equal(200, Account.instance.SoftCurrency);
        Assert.Equal(50, Account.instance.Experience);
        Assert.True(LevelManager.instance.Campaign[1].Unlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("Campaign1Unlocked"));
        Assert.Equal(200, PlayerPrefs.GetInt("SoftCurrency"));
    }

    [Fact]
    public void LeftAloneTheCriminalShanksItsTargetAndTheRoomIsLost()
    {
        Play.Start();
        Play.Room(1);
        GangMember criminal = Member(Criminal);
        GangMember victim = Member(Victim);
        // Nothing is done for 59 seconds. By then the kill cam is on and aimed within one degree
        // at the midpoint between criminal and victim, but the defeat text has not appeared yet.
        Play.Run("wait 59");

        Transform killCam = GameManager.instance.killCam;
        Assert.True(killCam.gameObject.activeSelf);
        Vector3 middle = (criminal.transform.position + victim.transform.position) / 2;
        Assert.True(Vector3.Angle(killCam.forward, middle - killCam.position) < 1);
        Assert.DoesNotContain("LoseHeader", Play.Screen);

        // Five more seconds, 64 in all, bring the defeat header and screen and stop the game.
        Play.Run("wait 5");
        Assert.Contains("LoseHeader: A crime was committed!\n", Play.Screen);
        Assert.True(UIManager.instance.EndScreen.Defeat.activeSelf);
        Assert.False(GameManager.instance.GameStarted);
    }

    [Fact]
    public void RetryingDuringTheKillCamKeepsTheNewRun()
    {
        Play.Start();
        Play.Room(1);
        // Resetting at 59 s and waiting 8 s reaches 67 s, past the 64 s at which the old run
        // showed its defeat. A defeat still pending from that run would therefore appear here.
        Play.Run("wait 59", "GameManager.ResetGame", "wait 8");
        Assert.True(GameManager.instance.GameStarted);
        Assert.DoesNotContain("LoseHeader", Play.Screen);
    }

    [Fact]
    public void AShotMakesMembersFleeOrSurrenderUntilTheyGoBackToWhatTheyDid()
    {
        Play.Start();
        Play.Room(1);
        // The talker is listed at the listener's spawn node, and ChangeBehaviour must take it off
        // that node's list.
        Node listenerNode = LevelManager.instance.currentObjectiveSet.SpawnNodes[Listener];
        Assert.Contains(Member(Talker), listenerNode.GangMembersAtPoint);
        Member(Talker).ChangeBehaviour();
        Assert.DoesNotContain(Member(Talker), listenerNode.GangMembersAtPoint);

        // The frozen listener must come back to IdleAndTalking within 12 seconds without any
        // exception on the way.
        Member(Listener).Freeze();
        Play.Run("wait 12");
        Assert.Equal(Character.animState.IdleAndTalking, Member(Listener).animationCharacter.curState);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AProvokeLastsItsActionTimeFromWhenItFindsItsTarget()
    {
        Play.Start();
        // Campaign[0]'s talker node is edited before Play.Room(1) builds the room, so Room(1) is
        // Campaign[0]. The 30 s wait first moves game time well past zero.
        LevelManager.instance.Campaign[0].ObjectiveSets[0].SpawnNodes[Talker].BehaviourOptions[0].behaviourType = GangMember.BehaviourType.Provoke;
        Play.Run("wait 30");
        Play.Room(1);
        // The talker starts out provoking and must drop back to None within six seconds.
        Assert.Equal(GangMember.BehaviourType.Provoke, Member(Talker).currentBehaviour);
        Play.Run("wait 6");
        Assert.Equal(GangMember.BehaviourType.None, Member(Talker).currentBehaviour);
    }

    [Fact]
    public void LookoutsSwitchAndWrap()
    {
        Play.Start();
        Play.Room(1);
        Transform viewPoints = LevelManager.instance.currentObjectiveSet.ViewPoints;
        Player player = GameManager.instance.player;

        // From the start, +1 moves the player to view point 1. Two steps of -1 then go to 0 and
        // wrap to child 2.
        Play.Run("CharacterSwitch.SwitchCharacter 1");
        Assert.Equal(viewPoints.GetChild(1).position, player.transform.position);
        Play.Run("CharacterSwitch.SwitchCharacter -1", "CharacterSwitch.SwitchCharacter -1");
        Assert.Equal(viewPoints.GetChild(2).position, player.transform.position);
        // Once the switch ends, no transition is left running and the player faces within 10
        // degrees of the ViewPoints parent's position.
        Assert.False(player.switchController.inTransition);
        Assert.True(Vector3.Angle(player.transform.forward, viewPoints.position - player.transform.position) < 10);

        // With the camera slerp off, two steps of +1 from child 2 wrap to 0 and land on 1.
        player.switchController.useCameraSlerp = false;
        Play.Run("CharacterSwitch.SwitchCharacter 1", "CharacterSwitch.SwitchCharacter 1");
        Assert.Equal(viewPoints.GetChild(1).position, player.transform.position);
    }

    [Fact]
    public void ZoomingLocksOnTheMemberAtTheCentre()
    {
        Play.Start();
        Play.Room(1);
        // Zooming sets the field of view to 30 degrees (checked to one decimal), shows the zoomed
        // UI and the first reticle, and targets the criminal at the centre. TargetCrimeProbability
        // must hold the criminal's crimeProbability.
        Play.Run("WeaponFunctions.ZoomWeapon");

        Player player = GameManager.instance.player;
        Assert.Equal(30, player.mainCam.fieldOfView, 1);
        Assert.True(UIManager.instance.ZoomedUI.activeSelf);
        Assert.True(UIManager.instance.Recticles[0].activeSelf);
        GangMember criminal = Member(Criminal);
        Assert.Same(criminal, UIManager.instance.targettedNPC);
        Assert.True(UIManager.instance.ScannedTarget.activeSelf);
        Assert.Equal(criminal.crimeProbability, UIManager.instance.TargetCrimeProbability.value);

        // A second zoom toggles back to 60 degrees.
        Play.Run("WeaponFunctions.ZoomWeapon");
        Assert.Equal(60, player.mainCam.fieldOfView, 1);
        Assert.False(UIManager.instance.ZoomedUI.activeSelf);

        // After WeaponFunctions.Init, zooming must still work and give 30 degrees again.
        player.weaponFunctions.Init();
        Play.Run("WeaponFunctions.ZoomWeapon");
        Assert.Equal(30, player.mainCam.fieldOfView, 1);
    }

    [Fact]
    public void TheAimSwaysByTheWeaponsSwayGravity()
    {
        Play.Start();
        // The weapon data is edited before the room starts. With SwayGravity 0, the zoomed camera
        // must stay within half a degree of its rest rotation, even at SwaySpeed 10.
        Database.instance.Weapons[0].SwaySpeed = 10;
        Database.instance.Weapons[0].SwayGravity = 0;
        Play.Room(1);
        Play.Run("WeaponFunctions.ZoomWeapon");
        Assert.True(Quaternion.Angle(GameManager.instance.player.mainCam.transform.localRotation, Quaternion.identity) < 0.5f);
    }

    [Fact]
    public void HoldingBreathSteadiesTheAimAndAShotKicksIt()
    {
        Play.Start();
        Play.Room(1);
        Camera cam = GameManager.instance.player.mainCam;
        // Zooming, holding breath and waiting two seconds keeps the aim within half a degree of
        // rest. A shot then turns the camera more than one degree within 0.1 s.
        Play.Run("WeaponFunctions.ZoomWeapon", "WeaponFunctions.holdBreath true", "wait 2");
        Assert.True(Quaternion.Angle(cam.transform.localRotation, Quaternion.identity) < 0.5f);

        Session.Tap("Player.FireWeapon");
        Engine.Step(0.1f);
        Assert.True(Quaternion.Angle(cam.transform.localRotation, Quaternion.identity) > 1);
    }

    [Fact]
    public void DraggingTurnsTheViewByTheAimingSensitivity()
    {
        // Sensitivity 2 is stored as a preference through Play.Start's callback.
        Play.Start(() => PlayerPrefs.SetFloat("AimingSensitivity", 2));
        Play.Room(1);
        Transform player = GameManager.instance.player.transform;
        float yaw = player.eulerAngles.y;

        // A drag of 50 along x turns yaw by 50 × 0.1 × 2 = 10 degrees, checked to two decimals.
        Play.Run("touch 50 0");
        Assert.Equal(yaw + 50 * 0.1f * 2, player.eulerAngles.y, 2);

        Play.Run("WeaponFunctions.ZoomWeapon");
        GameManager.instance.player.m_touchLook.zoomedSenstivity = 0.5f;
        // When zoomed, zoomedSenstivity also scales the turn. A drag of 20 along y gives 20 × 0.1
        // × 2 × 0.5 = 2 degrees of pitch, which eulerAngles reports as 358 because it wraps
        // negative angles into 0..360.
        Play.Run("touch 0 20");
        Assert.Equal(360 - 20 * 0.1f * 2 * 0.5f, player.eulerAngles.x, 2);
    }

    [Fact]
    public void PauseRetryAndQuit()
    {
        Play.Start();
        Play.Room(1);
        // Pausing sets timeScale to 0, and closing the pause screen puts it back to 1.
        Play.Run("UIManager.ShowPauseScreen");
        Assert.Equal(0, Time.timeScale);
        Assert.True(UIManager.instance.PauseScreen.activeSelf);
        Play.Run("UIManager.ClosePauseScreen");
        Assert.Equal(1, Time.timeScale);

        // A shot followed by a reset clears the shot count and brings back all five members with
        // their animators enabled.
        Play.Run("Player.FireWeapon", "GameManager.ResetGame");
        Assert.Equal(0, LevelManager.instance.campaignStats.ShotsFired);
        Assert.Equal(5, ObjectiveManager.instance.NPCs.Count);
        Assert.True(ObjectiveManager.instance.NPCs.All(npc => npc.GetComponent<GangMember>().animationCharacter.animator.enabled));

        // Each way out of a room (pause screen to menu, pause screen to customize, and
        // GameManager.QuitToMenu) must leave no NPCs behind.
        Play.Run("UIManager.QuitToMenu");
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.Empty(ObjectiveManager.instance.NPCs);
        Assert.False(GameManager.instance.GameStarted);

        Play.Room(1);
        Play.Run("UIManager.QuitToCustomize");
        Assert.True(CustomizeMenu.instance.CustomizeItemScreen.activeSelf);
        Assert.Empty(ObjectiveManager.instance.NPCs);

        Play.Run("CustomizeMenu.GoBack");
        Play.Room(1);
        Play.Run("GameManager.QuitToMenu");
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.Empty(ObjectiveManager.instance.NPCs);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARoomNeedsAllItsEvents()
    {
        Play.Start();
        // The first room is set to need two events, so one shot leaves the end screen hidden. A
        // talker made to commit a crime supplies the second event and brings victory.
        LevelManager.instance.Campaign[0].ObjectiveSets[0].AmountOfEvents = 2;
        Play.Room(1);
        Play.Run("Player.FireWeapon", "wait 2");
        Assert.False(UIManager.instance.EndScreen.EndScreenHolder.activeSelf);

        Member(Talker).willCommitCrime = true;
        Member(Talker).ChangeBehaviour();
        Play.Run("wait 2");
        Assert.True(UIManager.instance.EndScreen.Victory.activeSelf);
    }

    [Fact]
    public void EventsPastTheLengthPayTheRewardOnce()
    {
        Play.Start();
        Play.Room(1);
        // The criminal's behaviour change plus an extra CompleteEvent push the event count past
        // the room's length. The win is still paid once: 200 currency and campaign level 1.
        Member(Criminal).ChangeBehaviour();
        LevelManager.instance.CompleteEvent();
        Play.Run("wait 3");
        Assert.True(UIManager.instance.EndScreen.Victory.activeSelf);
        Assert.Equal(200, Account.instance.SoftCurrency);
        Assert.Equal(1, Account.instance.CampaignLevel);
    }

    [Fact]
    public void TheNextRoomStaysUnlockedAfterARestart()
    {
        Play.Start();
        Play.Room(1);
        Play.Run("Player.FireWeapon", "wait 2");
        // After Play.Restart, the win's unlock of Campaign[1] and its 200 currency must remain,
        // while Campaign[2] stays locked.
        Play.Restart();
        Assert.True(LevelManager.instance.Campaign[0].Unlocked);
        Assert.True(LevelManager.instance.Campaign[1].Unlocked);
        Assert.False(LevelManager.instance.Campaign[2].Unlocked);
        Assert.Equal(200, Account.instance.SoftCurrency);
    }

    [Fact]
    public void WinningTheLastRoomCompletesTheGame()
    {
        // DailyUnlockState2 is stored before the game starts. Campaign index 2 is The Docks, and
        // winning it sets GameCompleted both in memory and in PlayerPrefs.
        Play.Start(() => PlayerPrefs.SetInt("DailyUnlockState2", 1));
        Play.Run("MenuBar.Play", "LevelSelectionMenu.SelectedCampaign 2", "MenuBar.Play");
        Assert.Equal("The Docks", LevelManager.instance.currentCampaignLevel.Name);
        Play.Run("Player.FireWeapon", "wait 2");

        Assert.True(LevelManager.instance.GameCompleted);
        Assert.Equal(1, PlayerPrefs.GetInt("GameCompleted"));
        // Back in the menu, the end-game screen shows, and pressing Play from there must not
        // throw.
        Play.Run("UIManager.QuitToMenu");
        Assert.True(MenuManager.instance.EndGameScreen.activeSelf);
        Play.Run("MenuBar.Play");
        Assert.Empty(Engine.Exceptions);
    }
}
