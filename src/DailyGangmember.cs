/*
 * Drives one NPC in a daily wave. SetData spawns the NPC's visual model and starts it walking
 * along a graph of Node objects. At each node it picks a random outgoing connection unless a
 * preset choice applies. Reaching a node with no connections counts as an escape. Being shot
 * enables the ragdoll, scores through the wave settings and removes the NPC after a delay. Update
 * holds the NPC idle while it is waiting or frozen, then restores the walk animation and hands
 * movement to UpdateMoveLogic.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class DailyGangmember : NPC {
    [System.Serializable]
    public enum RaceType {
        White,
        Black,
        Asian,
        Hispanic,
    }

    [System.Serializable]
    public enum BodyType {
        Normal,
        Skinny,
        Fat,
        Muscled,
    }

    private float waitStart;
    private bool inWait;
    private float waitTime;
    private float actionStart;

    Node curNode;
    Node.BehaviourOption curOption;

    public List<int> nodeChoice = new List<int>();

    public Transform CharacterPoint;

    BodyType myBodyType;
    RaceType myRaceType;

    public float scoreWorth;

    public float initialSpeed;

    private WaveSettings waveSettings;

    private bool dead;

    public bool frozen;

    public ParticleSystem hitEffect;

    public void SetData(WaveSettings settings, Node node, bool rainOn = false) {
        initialSpeed = MoveSpeed;
        if(rainOn) {
            // Rain halves the speed, while initialSpeed keeps the value from before halving.
            MoveSpeed /= 2;
        }
        waveSettings = settings;

        myRaceType = waveSettings.races;
        // Random.Range excludes its int upper bound, so the body type is 0 to 3. The spawn index
        // below packs race, body type and one of two variants, at 8 slots per race and 2 per body
        // type. For example, race 1, body 2 and variant 1 give 8 + 4 + 1 = 13.
        myBodyType = (BodyType)Random.Range(0,4);
        
        //pick a character
        GameObject npc = Instantiate(SpawnManager.instance.GetCharacter(((int)myRaceType * 8) + ((int)myBodyType * 2) + Random.Range(0,2)), Vector3.zero, Quaternion.identity);
        npc.transform.parent = transform;
        npc.transform.position = CharacterPoint.position;
        npc.transform.rotation = CharacterPoint.rotation;
        animationCharacter = npc.GetComponent<Character>();
        animationCharacter.SetNight(settings.AtNight);
        SetBehaviour(node);
    }

    public void SetBehaviour(Node node) {
        curNode = node;
        SetBehaviourValues();
    }

    public void Freeze() {
        waitStart = Time.time;
        // Freezing reuses the wait timer, so Update keeps the NPC idle for three seconds from now.
        waitTime = 3f;
        frozen = true;
    }

    public void setWalkingAnimation() {
        animationCharacter.SetWalking(MoveSpeed * 1.2f);
        // Playback speed only changes for move speeds of 1 or more; at MoveSpeed 2 it becomes 0.6.
        if(MoveSpeed*2f >= 2f)
            animationCharacter.animator.SetFloat("AnimationSpeed", MoveSpeed * 0.3f);
    }

    public void KillNPC(Vector3 point, bool headshot = false) {
        // The dead flag turns repeat hits into no-ops, so score is given once per NPC.
        if(dead) {
            return;
        }
        dead = true;
        animationCharacter.EnableRagdoll();
        animationCharacter.GetShot(point);
        hitEffect.transform.position = point;
        hitEffect.Play();

        waveSettings.GiveScore(scoreWorth, headshot);
        StartCoroutine(waitAndDie());
    }

    IEnumerator waitAndDie() {
        // Removal from the wave comes 2.5 seconds after the hit, and the ragdoll stays in the
        // scene until then.
        yield return new WaitForSeconds(2.5f);
        waveSettings.RemovePrisoner(this);
    }

    private void EscapeBehavior() {
        waveSettings.escapedPrisoners++;
        waveSettings.RemovePrisoner(this);
        waveSettings.CheckVictory();
        Debug.Log("Aight! I escaped");
    }

    private void SetBehaviourValues() {
        //if cant move anymore escape
        if(curNode.NodeConnections.Count == 0) {
            EscapeBehavior();

            // Clearing toPoint makes UpdatePoint do nothing, so the escaped NPC is not advanced
            // again.
            toPoint = null;
            return;
        }

        int index = Random.Range(0, curNode.NodeConnections.Count);

        // On team-up days in the Specific spawn style, a node listed in bifurcationNode uses the
        // nodeChoice entry at the same position in place of the random pick. This means nodeChoice
        // needs at least as many entries as bifurcationNode.
        if(waveSettings.spawnStyle == WaveSettings.SpawnStyle.Specific) {
            if(waveSettings.currDay.teamUp) {
                for(int i = 0; i < waveSettings.bifurcationNode.Count; i++) {
                    if(curNode == waveSettings.bifurcationNode[i]) {
                        index = nodeChoice[i];
                    }
                }
            }
        }

        Node checkNode = curNode.NodeConnections[index];
        fromPoint = curNode;
        toPoint = checkNode;

        startPos = curNode.transform.position;

        // The target is scattered within the next node's pathWidth, with the vertical offset
        // zeroed so it stays on the node's height.
        Vector3 randomPos = Random.insideUnitSphere * checkNode.pathWidth;
        randomPos = new Vector3(randomPos.x, 0, randomPos.z);
        endPos = (checkNode.transform.position + randomPos);

        setWalkingAnimation();
        if(toPoint == null) {
            EscapeBehavior();
            return;
        }
        startTime = Time.time;
        journeyLength = Vector3.Distance(startPos, endPos);
    }

    private void Update() {
        if(!GameManager.instance.GameStarted || dead) {
            return;
        }

        if(inWait || frozen) {
            animationCharacter.SetFiller(Character.animState.IdleAndTalking, false);
            Debug.Log("ideling");

            // Until waitStart plus waitTime has passed, the NPC stays idle and skips movement for
            // this frame.
            if(waitStart + waitTime > Time.time) {
                return;
            }
            else {
                
                setWalkingAnimation();
                inWait = false;
                frozen = false;
            }
        }

        UpdateMoveLogic();
    }

    /// <summary>
    /// Makes the node just reached the current one and picks the next leg from it.
    /// </summary>
    public override void UpdatePoint(Node _startPoint = null) {
        if(toPoint) {
            SetBehaviour(toPoint);
        }
    }
}
