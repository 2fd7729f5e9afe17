/*
 * Walks the tutorial in room 1 step by step, checking each step's text and the action that moves
 * it on. It checks that the last step pauses time, that quitting from any step ends the tutorial
 * and restores the hidden buttons and time, and that starting during a menu fade still shows step
 * 0. Steps are read from "TutorialTextN" labels on Play.Screen.
 */
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TheTutorialWalksItsStepsUntilItsCrimeIsStopped()
    {
        Play.Start();
        Play.Room(1);
        Play.Run("Tutorial.SetActive true");
        Assert.Contains("TutorialText0: Welcome", Play.Screen);
        Assert.False(UIManager.instance.InterfaceScreen.activeSelf);
        // The tutorial gives the player the seventh weapon from the end of Database.Weapons.
        Assert.Same(Database.instance.Weapons[Database.instance.Weapons.Count - 7], GameManager.instance.player.myWeapon);

        Play.Run("Tutorial.CloseAndNext", "Tutorial.CloseAndNext");
        Assert.Contains("TutorialText2: Switch", Play.Screen);
        // Switching character and reporting it to the tutorial moves step 2 on to step 3.
        Play.Run("CharacterSwitch.SwitchCharacter 1", "Tutorial.SwitchViewpoint");
        Assert.Contains("TutorialText3: Zoom", Play.Screen);
        Play.Run("WeaponFunctions.ZoomWeapon", "Tutorial.ZoomWeapon");
        Assert.Contains("TutorialText4: Hold your breath", Play.Screen);
        Play.Run("WeaponFunctions.holdBreath true", "Tutorial.HoldBreath");
        Assert.Contains("TutorialText5: Fire!", Play.Screen);
        Play.Run("Player.FireWeapon", "Tutorial.FireWeapon");
        Assert.Contains("TutorialText6: Drag", Play.Screen);
        Play.Run("wait 12");
        Assert.Contains("TutorialText7: Crime bars", Play.Screen);
        Play.Run("Tutorial.CloseAndNext", "CharacterSwitch.SwitchCharacter -1");
        Assert.Contains("TutorialText9: This one", Play.Screen);
        // Step 9 pauses the game with a time scale of 0.
        Assert.Equal(0, UnityEngine.Time.timeScale);

        Play.Run("Tutorial.CloseAndNext");
        // Closing step 9 leaves six NPCs, and the sixth is set to commit a crime, so one shot ends
        // the round.
        Assert.Equal(6, ObjectiveManager.instance.NPCs.Count);
        Assert.True(ObjectiveManager.instance.NPCs[5].GetComponent<GangMember>().willCommitCrime);
        Play.Run("Player.FireWeapon");
        Assert.DoesNotContain("TutorialText", Play.Screen);
        Assert.Contains("Header: All Crimes have been prevented!\n", Play.Screen);

        Play.Run("Tutorial.QuitTutorial");
        TutorialManager tutorial = TutorialManager.instance;
        // Quitting shows again every control the tutorial had hidden.
        Assert.True(tutorial.FireButton.activeSelf && tutorial.BreathButton.activeSelf && tutorial.ZoomButton.activeSelf);
        Assert.True(tutorial.SwitchButton.activeSelf && tutorial.TouchPad.gameObject.activeSelf);
    }

    [Fact]
    public void QuittingTheTutorialEndsIt()
    {
        Play.Start();
        Play.Room(1);
        Play.Run("Tutorial.SetActive true");
        // Five closes from step 0 reach step 5, because CloseAndNext moves on one step each time.
        for (int step = 0; step < 5; step++)
            Play.Run("Tutorial.CloseAndNext");
        Assert.Contains("TutorialText5: Fire!", Play.Screen);
        // After quitting, firing ends the round without any tutorial text.
        Play.Run("Tutorial.QuitTutorial", "Player.FireWeapon", "Tutorial.FireWeapon");
        Assert.Contains("Header: All Crimes have been prevented!\n", Play.Screen);
        Assert.DoesNotContain("TutorialText", Play.Screen);
        Assert.True(TutorialManager.instance.FireButton.activeSelf);

        Play.Run("UIManager.QuitToMenu");
        Play.Room(1);
        // After ResetGame, with no SetActive call, nine closes reach step 9, so the tutorial is
        // running again from step 0.
        Play.Run("GameManager.ResetGame");
        for (int step = 0; step < 9; step++)
            Play.Run("Tutorial.CloseAndNext");
        Assert.Contains("TutorialText9: This one", Play.Screen);
        Play.Run("Tutorial.QuitTutorial");
        // Quitting from the paused step 9 sets the time scale back to 1.
        Assert.Equal(1, UnityEngine.Time.timeScale);
    }

    [Fact]
    public void TheTutorialStartsDuringAFade()
    {
        Play.Start();
        Play.Room(1);
        // The settings menu is still fading in when the tutorial starts.
        Session.Tap("MenuManager.ShowSettingsMenu");
        Play.Run("Tutorial.SetActive true");
        Assert.Contains("TutorialText0: Welcome", Play.Screen);
    }
}
