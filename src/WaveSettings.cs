/*
 * Runs a daily breakout room as a series of waves. startWave resets the progress counters and
 * starts the SpawnWave coroutine, which places prisonersPerWave prisoners one spawnInterval apart,
 * cycling through the spawn nodes of the ObjectiveSet on the same GameObject. RemovePrisoner drops
 * each finished prisoner from gangmemberTracker. When a fully spawned wave is empty, it either
 * starts the next wave or, after compareWaves waves outside Infinit style, marks the waves over
 * and calls CheckVictory. CheckVictory decides once per run: a loss when escapedPrisoners reaches
 * compareMaxEscapes, otherwise a win that records the cooldown start and advances thisDay. The
 * decided flag halts spawning and blocks further decisions, and quitGame stops the coroutine and
 * destroys the remaining prisoners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A daily breakout room. Its GameObject also holds the room's ObjectiveSet, whose SpawnNodes are
/// where prisoners appear; they walk the node paths and escape at a node without connections.
/// </summary>
public class WaveSettings : MonoBehaviour
{
    public enum SpawnStyle { DayCycle, Specific, Infinit }

    [System.Serializable]
    public class Day
    {
        public int BaseReward;
        public int BaseXP;
        public int VideoReward;
        public int gold;
        public int YakuzaToken;
        public int ComptonToken;
        public int CartelToken;
        public int RedneckToken;
        public bool teamUp;
    }

    [System.Serializable]
    public class OneWave
    {
        public int BaseReward;
        public int BaseXP;
        public int VideoReward;
    }

    public string Name;
    public bool Unlocked;
    public bool Completed;

    /// <summary>
    /// Start of the cooldown in seconds since midnight and day of the year, saved by LevelManager.
    /// </summary>
    public bool cooldownStarted;
    public int cooldownStartTime;
    public int cooldownStartDay;

    public SpawnStyle spawnStyle;
    public List<Day> everyDay = new List<Day>();
    public int thisDay;
    public OneWave currOneWave;

    public DailyGangmember.RaceType races;
    public bool AtNight;
    /// <summary>
    /// On a team-up day every prisoner of a wave takes the same branch at each of these nodes.
    /// </summary>
    public List<Node> bifurcationNode = new List<Node>();

    [Header("Rules")]
    public int compareWaves;
    public int compareMaxEscapes;
    public int prisonersPerWave = 3;
    public float spawnInterval = 2f;
    /// <summary>
    /// The EnemiesPool entry that holds the DailyGangmember prefab.
    /// </summary>
    public int prisonerPrefab = 1;

    [Header("Progress")]
    public int currentWave;
    public float tempScore;
    public int escapedPrisoners;
    public List<DailyGangmember> gangmemberTracker = new List<DailyGangmember>();

    private bool waveSpawned;
    private bool wavesOver;
    private bool decided;
    private Coroutine spawning;

    public Day currDay
    {
        // Throws when thisDay is outside everyDay; CheckVictory keeps it in range by wrapping it
        // modulo everyDay.Count.
        get { return everyDay[thisDay]; }
    }

    public void startWave()
    {
        currentWave = 1;
        tempScore = 0;
        escapedPrisoners = 0;
        wavesOver = false;
        decided = false;
        gangmemberTracker.Clear();

        spawning = StartCoroutine(SpawnWave());
        WaveManager.instance.UpdateScores();
    }

    IEnumerator SpawnWave()
    {
        waveSpawned = false;
        List<Node> spawnNodes = GetComponent<ObjectiveSet>().SpawnNodes;

        List<int> routes = new List<int>();
        // One branch index is drawn per bifurcation node, once per wave, and copied to every
        // prisoner, so a team-up wave follows a single route; on other days the list stays empty.
        if (spawnStyle == SpawnStyle.Specific && currDay.teamUp)
        {
            foreach (Node node in bifurcationNode)
            {
                routes.Add(Random.Range(0, node.NodeConnections.Count));
            }
        }

        // The decided check stops a wave partway once the day is won or lost, but it is tested
        // only after each wait.
        for (int i = 0; i < prisonersPerWave && !decided; i++)
        {
            // Cycles through the nodes: with 2 nodes and 3 prisoners, they appear at nodes 0, 1
            // and 0. An empty SpawnNodes list throws here.
            Node node = spawnNodes[i % spawnNodes.Count];
            GameObject prisoner;
            SpawnManager.instance.SpawnEnemy(out prisoner, prisonerPrefab);
            prisoner.transform.position = node.transform.position;
            prisoner.transform.rotation = node.transform.rotation;

            DailyGangmember member = prisoner.GetComponent<DailyGangmember>();
            member.nodeChoice = new List<int>(routes);
            gangmemberTracker.Add(member);
            member.SetData(this, node);
            WaveManager.instance.UpdateScores();

            yield return new WaitForSeconds(spawnInterval);
        }

        // RemovePrisoner can end a wave only after this point, so prisoners removed while the wave
        // is still spawning never start the next one.
        waveSpawned = true;
        spawning = null;
    }

    public void GiveScore(float score, bool headshot)
    {
        // A headshot counts double, so a score of 50 adds 100.
        tempScore += headshot ? score * 2 : score;
        WaveManager.instance.UpdateScores();
    }

    /// <summary>
    /// Once a wave has all appeared and is gone, the next one starts, or the last one ends the day.
    /// </summary>
    public void RemovePrisoner(DailyGangmember prisoner)
    {
        gangmemberTracker.Remove(prisoner);
        Destroy(prisoner.gameObject);

        if (!decided && waveSpawned && gangmemberTracker.Count == 0)
        {
            // With compareWaves 3, the day ends when wave 3 empties; in Infinit style, waves keep
            // coming until a loss.
            if (spawnStyle != SpawnStyle.Infinit && currentWave >= compareWaves)
            {
                wavesOver = true;
                CheckVictory();
            }
            else
            {
                currentWave++;
                spawning = StartCoroutine(SpawnWave());
            }
        }
        WaveManager.instance.UpdateScores();
    }

    public void CheckVictory()
    {
        if (decided)
        {
            return;
        }

        if (escapedPrisoners >= compareMaxEscapes)
        {
            decided = true;
            WaveManager.instance.ProcessLoss();
        }
        else if (wavesOver)
        {
            decided = true;
            System.DateTime now = System.DateTime.Now;
            cooldownStarted = true;
            // Seconds since midnight: 14:30:05 gives 50400 + 1800 + 5 = 52205.
            cooldownStartTime = now.Hour * 3600 + now.Minute * 60 + now.Second;
            cooldownStartDay = now.DayOfYear;
            // With 5 days, day 4 wraps back to day 0.
            thisDay = (thisDay + 1) % everyDay.Count;
            WaveManager.instance.ProcessWin();
        }
    }

    public void quitGame()
    {
        if (spawning != null)
        {
            StopCoroutine(spawning);
            spawning = null;
        }

        foreach (DailyGangmember prisoner in gangmemberTracker)
        {
            Destroy(prisoner.gameObject);
        }
        gangmemberTracker.Clear();
    }
}
