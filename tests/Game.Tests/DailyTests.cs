/*
 * Drives the daily-room mode through the Play helpers. Each test starts a game, sometimes seeding
 * PlayerPrefs in a callback passed to Play.Start, then runs named menu, player and wait actions.
 * It then asserts on the screen text, the singleton managers and the saved prefs. The usual
 * "MenuBar.Play" pair opens level selection and then starts the selected daily, which is index 0
 * unless a Daily button is clicked in between. Button names are one-based (Daily1 is index 0),
 * while pref key suffixes such as DailyUnlockState1 follow the zero-based index.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyTests
{
    /// <summary>
    /// Reads the settings object of the daily at a zero-based index, so Daily(0) is the room behind
    /// the Daily1 button.
    /// </summary>
    static WaveSettings Daily(int index)
    {
        return LevelManager.instance.Daily[index];
    }

    /// <summary>
    /// Depth-first search of root's descendants, excluding root itself: each child is compared,
    /// then its whole subtree is searched before the next sibling. The first match wins, and the
    /// result is null when no descendant has the name.
    /// </summary>
    static Transform Part(Transform root, string name)
    {
        foreach (Transform child in root)
        {
            Transform found = child.name == name ? child : Part(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>Fires at the centre of the view until the room is decided.</summary>
    static void HoldTheBreakout()
    {
        // Each pass fires once where the player is facing. The loop stops as soon as the end
        // screen holder turns active. The cap of 12 shots ends the loop for a room that never
        // finishes, as in the infinite-room test.
        for (int i = 0; i < 12 && !UIManager.instance.EndScreen.EndScreenHolder.activeSelf; i++)
            Play.Run("Player.FireWeapon");
    }

    [Fact]
    public void ChoosingADailyShowsItAndPlayStartsItsWaves()
    {
        Play.Start();
        Play.Run("MenuBar.Play", "Daily1.DailyButtonClick");
        // Choosing Daily1 only fills in the level panel: name, number and a reward of 3.
        Assert.Contains("LevelName: Cell Block\nLevelNumber: 1\n", Play.Screen);
        Assert.Contains("Reward_SoftCurrencyText: 3\n", Play.Screen);
        // The hard-currency icon is shown and the soft one hidden, so the reward of 3 is paid in
        // hard currency, as HoldingEveryWaveWinsTheDay confirms.
        Assert.True(LevelSelectionMenu.instance.HardIcon.activeSelf);
        Assert.False(LevelSelectionMenu.instance.SoftIcon.activeSelf);

        // The second Play starts the chosen room, whose running settings must be the very same
        // object as Daily(0).
        Play.Run("MenuBar.Play");
        Assert.Same(Daily(0), WaveManager.instance.currSettings);
        Assert.True(SoundManager.instance.Alarm.isPlaying);
        Assert.Contains("waveNumberText: Current Wave: 1/2\nscoreText: Score: 0\nlivesText: Escapes: 0/3\n", Play.Screen);
        // Within one second of waiting, the first tracked prisoner must have moved from its spawn
        // point.
        DailyGangmember prisoner = Daily(0).gangmemberTracker[0];
        Vector3 start = prisoner.transform.position;
        Play.Run("wait 1");
        Assert.NotEqual(start, prisoner.transform.position);
        Assert.Equal(2, Daily(0).gangmemberTracker.Count);
        // Engine.Exceptions gathers errors raised during play, so this checks that the whole run
        // logged none.
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALockedDailyOrOneOnCooldownDoesNotStart()
    {
        Play.Start(() =>
        {
            // These prefs unlock index 1 and mark its cooldown as started now, using today's day
            // of year and the seconds elapsed today. Index 2 stays locked.
            PlayerPrefs.SetInt("DailyUnlockState1", 1);
            PlayerPrefs.SetInt("cooldownStarted1", 1);
            PlayerPrefs.SetInt("cooldownStartDay1", DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("cooldownStartTime1", (int)DateTime.Now.TimeOfDay.TotalSeconds);
        });
        // Daily3 is index 2, which is still locked, so Play must not start a game.
        Play.Run("MenuBar.Play", "Daily3.DailyButtonClick", "MenuBar.Play");
        Assert.False(GameManager.instance.GameStarted);
        // Daily2 is unlocked but on cooldown, so the player stays in level selection.
        Play.Run("Daily2.DailyButtonClick", "MenuBar.Play");
        Assert.False(GameManager.instance.GameStarted);
        Assert.True(MenuManager.instance.LevelSelectionMenu.activeSelf);
    }

    [Fact]
    public void HoldingEveryWaveWinsTheDay()
    {
        Play.Start();
        Play.Run("MenuBar.Play", "MenuBar.Play");
        HoldTheBreakout();

        Assert.Contains("Header: The breakout has been stopped!\n", Play.Screen);
        // currentWave ends at 2, the last wave of the "1/2" shown on the HUD.
        Assert.Equal(2, Daily(0).currentWave);
        // Winning pays 300 soft, 60 experience and 3 hard currency, completes the room, unlocks
        // the next one and starts the cooldown.
        Assert.Equal(300, Account.instance.SoftCurrency);
        Assert.Equal(60, Account.instance.Experience);
        Assert.Equal(3, Account.instance.HardCurrency);
        Assert.True(Daily(0).Completed);
        Assert.True(Daily(1).Unlocked);
        Assert.True(Daily(0).cooldownStarted);
        // WaveDay0 moves from 0 to 1, so the room's day advances after a win.
        Assert.Equal(1, PlayerPrefs.GetInt("WaveDay0"));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyUnlockState1"));
    }

    [Fact]
    public void TooManyEscapesLoseTheRoom()
    {
        Play.Start();
        // Without any shooting for 25 seconds, prisoners escape until the count reaches
        // compareMaxEscapes. A loss neither completes the room nor starts its cooldown.
        Play.Run("MenuBar.Play", "MenuBar.Play", "wait 25");
        Assert.True(Daily(0).escapedPrisoners >= Daily(0).compareMaxEscapes);
        Assert.Contains("LoseHeader: Too many prisoners escaped!\n", Play.Screen);
        Assert.False(Daily(0).Completed);
        Assert.False(Daily(0).cooldownStarted);
    }

    [Fact]
    public void AnInfiniteRoomGoesOnUntilItIsLost()
    {
        // Unlocks index 2, the room that has no last wave.
        Play.Start(() => PlayerPrefs.SetInt("DailyUnlockState2", 1));
        Play.Run("MenuBar.Play", "Daily3.DailyButtonClick", "MenuBar.Play");
        HoldTheBreakout();
        // Holding past compareWaves waves still leaves the end screen closed, because the room
        // keeps going.
        Assert.True(Daily(2).currentWave > Daily(2).compareWaves);
        Assert.False(UIManager.instance.EndScreen.EndScreenHolder.activeSelf);

        // Standing idle then loses the room, and the end screen shows a soft reward of 50.
        Play.Run("wait 25");
        Assert.Contains("LoseHeader: Too many prisoners escaped!\n", Play.Screen);
        Assert.Equal("50", UIManager.instance.EndScreen.SoftReward.text);
    }

    [Fact]
    public void TheCooldownShowsInLevelSelectAndSurvivesARestart()
    {
        Play.Start();
        Play.Run("MenuBar.Play", "MenuBar.Play");
        HoldTheBreakout();
        // Restart reloads state from the saved prefs, so completion, the unlock and thisDay = 1
        // (read back from WaveDay0) must persist.
        Play.Restart();

        Assert.True(Daily(0).Completed);
        Assert.True(Daily(1).Unlocked);
        Assert.Equal(1, Daily(0).thisDay);
        Play.Run("MenuBar.Play");
        Assert.True(Daily(0).cooldownStarted);
        Assert.Contains("DailyTimer1: ", Play.Screen);
        // The timer text parses as a TimeSpan and must match the time left until next midnight,
        // within 5 seconds either way.
        TimeSpan shown = TimeSpan.Parse(LevelSelectionMenu.instance.DailyTimers[0].text);
        Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - shown).TotalSeconds, -5, 5);
    }

    [Fact]
    public void ACooldownFromYesterdayIsFreed()
    {
        Play.Start(() =>
        {
            // Both cooldowns are dated to yesterday's day of year.
            PlayerPrefs.SetInt("cooldownStarted0", 1);
            PlayerPrefs.SetInt("cooldownStartDay0", DateTime.Now.AddDays(-1).DayOfYear);
            PlayerPrefs.SetInt("cooldownStarted1", 1);
            PlayerPrefs.SetInt("cooldownStartDay1", DateTime.Now.AddDays(-1).DayOfYear);
        });
        // Opening level selection clears stale cooldowns in memory and also writes
        // cooldownStarted0 back as 0.
        Play.Run("MenuBar.Play");
        Assert.False(Daily(0).cooldownStarted);
        Assert.False(Daily(1).cooldownStarted);
        Assert.Equal(0, PlayerPrefs.GetInt("cooldownStarted0"));
        Play.Run("MenuBar.Play");
        Assert.True(GameManager.instance.GameStarted);
    }

    [Fact]
    public void QuittingMidWaveRemovesThePrisonersAndStopsSpawning()
    {
        Play.Start();
        // Quits from the pause screen mid-wave, then waits 6 seconds so any pending spawn would
        // have had time to appear.
        Play.Run("MenuBar.Play", "MenuBar.Play", "UIManager.ShowPauseScreen", "UIManager.QuitToMenu", "wait 6");
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.Empty(Daily(0).gangmemberTracker);
        Assert.Empty(GameObject.FindObjectsOfType(typeof(DailyGangmember)));
    }

    [Fact]
    public void AHeadshotScoresDouble()
    {
        Play.Start();
        Play.Run("MenuBar.Play", "MenuBar.Play");
        DailyGangmember prisoner = Daily(0).gangmemberTracker[0];
        // Finds the prisoner's head bone by name so the player can turn to face it.
        Transform head = Part(prisoner.transform, "Base HumanHead");
        GameManager.instance.player.transform.LookAt(head.position);
        Session.Tap("Player.FireWeapon");
        // One tap on the head scores 20.
        Assert.Equal(20, Daily(0).tempScore);
    }

    [Fact]
    public void AnExplosiveRoundIsSpentOnlyOnAShotThatHits()
    {
        Play.Start();
        Play.Run("MenuBar.Play", "MenuBar.Play");
        Player player = GameManager.instance.player;
        player.explosiveRounds = 1;
        // Euler x of -80 pitches the view steeply upward, so the shot is meant to hit nothing and
        // the single explosive round stays unspent.
        player.transform.rotation = Quaternion.Euler(-80, 0, 0);
        Session.Tap("Player.FireWeapon");
        Assert.Equal(1, player.explosiveRounds);
    }

    [Fact]
    public void OnATeamUpDayAWaveTakesOneRoute()
    {
        Play.Start(() =>
        {
            // Unlocks index 1 and sets its day to 1, which the next assertion expects to be a
            // team-up day.
            PlayerPrefs.SetInt("DailyUnlockState1", 1);
            PlayerPrefs.SetInt("WaveDay1", 1);
        });
        Play.Run("MenuBar.Play", "Daily2.DailyButtonClick", "MenuBar.Play", "wait 1");
        WaveSettings daily = Daily(1);
        Assert.True(daily.currDay.teamUp);
        Node fork = daily.bifurcationNode[0];
        Node[] taken = new Node[2];
        DailyGangmember[] wave = daily.gangmemberTracker.ToArray();
        // For up to 600 frames, each prisoner's slot records the node it heads to once it leaves
        // the first fork. The loop stops when every slot is filled.
        for (int frame = 0; frame < 600 && taken.Contains(null); frame++)
        {
            Engine.Frame();
            for (int i = 0; i < wave.Length; i++)
            {
                if (taken[i] == null && wave[i].fromPoint == fork)
                    taken[i] = wave[i].toPoint;
            }
        }
        Assert.NotNull(taken[0]);
        // Both prisoners must have taken the same branch, the connection picked by the first
        // prisoner's nodeChoice[0].
        Assert.Same(taken[0], taken[1]);
        Assert.Same(fork.NodeConnections[wave[0].nodeChoice[0]], taken[0]);
    }

    [Fact]
    public void WinningTheLastDayWrapsToTheFirst()
    {
        // Starting on day 1 of room 0, a win wraps thisDay back to 0 and pays 400 soft currency
        // instead of the 300 paid on day 0.
        Play.Start(() => PlayerPrefs.SetInt("WaveDay0", 1));
        Play.Run("MenuBar.Play", "MenuBar.Play");
        HoldTheBreakout();
        Assert.Equal(0, Daily(0).thisDay);
        Assert.Equal(400, Account.instance.SoftCurrency);
    }
}
