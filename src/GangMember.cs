/*
 * Drives one gang member through a graph of Node waypoints, choosing a weighted behaviour at each
 * node and passing the result to a spawned Character model for animation. SetData must run first:
 * it spawns the model, copies the node settings and calls SetBehaviour. After that, Update either
 * counts down a wait or freeze, or advances the current behaviour. Arriving at a node re-enters
 * SetBehaviour through UpdatePoint, and finishing an interaction or provocation re-enters it on
 * the same node. Members register in the GangMembersAtPoint lists of their node's action nodes,
 * which is where GetTarget finds partners.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GangMember : NPC {
    [System.Serializable]
    public enum RaceType {
        White,
        Black,
        Asian,
        Hispanic
    }

    [System.Serializable]
    public enum BodyType {
        Normal,
        Skinny,
        Fat,
        Muscled,
        Boss
    }

    [System.Serializable]
    public enum FillerType {
        Idle,
        IdleAndTalking,
        Exercise,
        Dance,
        Cheer
    }

    [System.Serializable]
    public enum BehaviourType {
        None,
        MoveToPoint,
        InteractWithOthers,
        Provoke,
        Shank
    }

    #region Action Variables
    /// <summary>
    /// Wait/freeze timer shared by delayed options (inWait) and surrender (frozen). Update compares
    /// waitStart + waitTime with Time.time.
    /// </summary>
    private float waitStart;
    private float waitTime;
    private bool inWait;

    /// <summary>
    /// Duration timer for an InteractWithOthers, Provoke or Shank action, started in
    /// SetBehaviourValues.
    /// </summary>
    private float actionStart;
    private float actionTime;

    public BehaviourType currentBehaviour = BehaviourType.None;
    #endregion

    #region Point Search Variables
    private Node curNode;
    private Node toNode;
    private Node prevNode;
    /// <summary>
    /// Options already taken at curNode. The list is cleared whenever a different node is entered
    /// or the member flees.
    /// </summary>
    private List<Node.BehaviourOption> history = new List<Node.BehaviourOption>();
    private Node.BehaviourOption curOption;
    /// <summary>
    /// Crime weight of the node being walked to, computed in SetBehaviourValues and scaled by
    /// progress into crimeProbability.
    /// </summary>
    private float curProbability;
    #endregion

    #region Other Action Variables
    private bool frozen;
    private bool running;
    private GangMember targetGangMember;
    private Quaternion targetRot;

    /// <summary>
    /// Shank approach state: the stop point, the approach speed, the seconds reserved for the
    /// approach, and whether the approach has begun.
    /// </summary>
    private Vector3 shankPos;
    private float shankSpeed;
    private float shankTime;
    private bool movingToShank;

    /// <summary>
    /// Set when a Provoke starts with no partner, so the action timer restarts once a partner
    /// appears.
    /// </summary>
    private bool waitingToProvoke;
    #endregion

    #region Crime Variables
    private float baseCrimeProb;
    public float crimeProbability;
    public bool willCommitCrime;
    #endregion

    #region Character Specific Variables
    // Get Body Type and Race and mix them to have multiple skins and textures
    private BodyType myBodyType;
    private RaceType myRaceType;
    public Transform CharacterPoint;

    private FillerType myFillerType;

    public Transform CrimeBarPoint;

    /// <summary>
    /// Once set by KillNPC, Update does nothing more for this member.
    /// </summary>
    private bool dead;
    public ParticleSystem hitEffect;

    public LODCharacter lodCheck;

    #endregion

    public void SetData(Node node) {
        MoveSpeed = node.Speed;
        myBodyType = node.NPCBodyType;
        myRaceType = node.NPCRaceType;
        myFillerType = node.NPCFillerType;

        GameObject character = null;
        if (myBodyType == BodyType.Boss) {
            character = Instantiate(SpawnManager.instance.GetBoss((int)myRaceType), Vector3.zero, Quaternion.identity);
        } else {
            // The model prefab index packs race, body type and variant: eight per race and two per
            // body type. For example, Asian (2) and Fat (2) give 2*8 + 2*2 = 20, plus 0 or 1, so
            // 20 or 21. Boss bodies use a separate per-race prefab instead.
            character = Instantiate(SpawnManager.instance.GetCharacter((int)myRaceType * 8 + (int)myBodyType * 2 + UnityEngine.Random.Range(0, 2)), Vector3.zero, Quaternion.identity);
        }
        // Parented to the member so the model moves with it.
        character.transform.parent = this.transform;
        character.transform.position = CharacterPoint.position;
        character.transform.rotation = CharacterPoint.rotation;

        animationCharacter = character.GetComponent<Character>();
        // lodCheck forwards renderer visibility to this model.
        lodCheck.myCharacter = animationCharacter;

        baseCrimeProb = node.CrimeProbability;
        crimeProbability = baseCrimeProb;
        willCommitCrime = node.CommitsCrime;

        // The model uses NightMaterial when DailyMission is true.
        animationCharacter.SetNight(LevelManager.instance.DailyMission);

        // Comes last because SetBehaviour already drives animationCharacter.
        SetBehaviour(node);
    }

    public void ChangeBehaviour() {
        // Idle or walking members surrender in place, and members in an action flee. A partner
        // that is mid-shank loses its target and reacts as well, which makes it flee too.
        if (currentBehaviour == BehaviourType.MoveToPoint || currentBehaviour == BehaviourType.None) {
            Freeze();
        } else {
            if (targetGangMember != null && targetGangMember.currentBehaviour == BehaviourType.Shank) {
                targetGangMember.targetGangMember = null;
                targetGangMember.ChangeBehaviour();
            }
            inWait = false;
            RunFromCrime();
        }
    }

    private void StopRunning() {
        running = false;
    }

    public void Freeze() {
        // Repeated freezes extend the current one by 3.5 s instead of restarting it, and a model
        // that had begun standing up returns to surrendering. A first freeze lasts 9 to 11.5 s,
        // and currentBehaviour is left as it was so ContinueBehaviour can resume it.
        if (frozen) {
            waitTime += 3.5f;
            if (animationCharacter.curState == Character.animState.StandingUp) {
                animationCharacter.SetSurrender(true);
            }
        } else {
            waitStart = Time.time;
            waitTime = UnityEngine.Random.Range(9f, 11.5f);
            frozen = true;
            animationCharacter.SetSurrender(true);
        }
    }

    public void SetFiller() {
        // newActivity is true, so the StartNewActivity trigger fires for the chosen filler.
        Character.animState toState = (Character.animState)((int)Character.animState.Idle + (int)myFillerType);
        animationCharacter.SetFiller(toState, true);
    }

    public void RunFromCrime() {
        toNode = null;
        // Flees along a random connection, or back to the previous node when the current one is a
        // dead end.
        if (curNode.NodeConnections.Count > 0) {
            toNode = curNode.NodeConnections[UnityEngine.Random.Range(0, curNode.NodeConnections.Count)];
        } else {
            toNode = prevNode;
        }
        // Must run before curNode changes so the member leaves the action nodes of the node it is
        // fleeing from.
        RemoveNPCAsTarget();
        prevNode = curNode;
        curNode = toNode;

        currentBehaviour = BehaviourType.MoveToPoint;

        history.Clear();
        // For members set to commit crime, being made to flee completes the level event.
        if (willCommitCrime) {
            LevelManager.instance.CompleteEvent();
        }

        fromPoint = curNode;
        toPoint = toNode;

        startPos = prevNode.transform.position;
        endPos = curNode.transform.position;
        startTime = Time.time;
        journeyLength = Vector3.Distance(startPos, endPos);

        // Speed jumps to four times its value and tweens back over 3 s; for example, 1.5 becomes 6
        // and eases down to 1.5, after which StopRunning clears running. While running is set,
        // Update keeps feeding MoveSpeed to the walk animation.
        MoveSpeed *= 4f;
        DOTween.To(() => {
            return MoveSpeed;
        }, x => {
            MoveSpeed = x;
        }, MoveSpeed / 4f, 3).OnComplete(StopRunning);
        running = true;
        animationCharacter.SetWalking(MoveSpeed);

        // Drops any target and shank approach. A curProbability of 0 keeps crimeProbability at 0
        // on the way out.
        targetGangMember = null;
        movingToShank = false;
        curProbability = 0;
    }

    public void SetBehaviour(Node node) {
        // A node without options is a resting spot: the member faces a random action node, plays
        // its filler and stays available as a target.
        if (node.BehaviourOptions.Count == 0) {
            if (node.ActionNodes.Count > 0) {
                transform.rotation = Quaternion.LookRotation(node.ActionNodes[UnityEngine.Random.Range(0, node.ActionNodes.Count)].transform.position - transform.position);
            }
            currentBehaviour = BehaviourType.None;
            running = false;
            SetFiller();
            curNode = node;
            SetNPCAsTarget();
            return;
        }

        List<Node.BehaviourOption> chosenBehaviourList;
        int probabilityLeft = 0;

        // When re-entering the same node, options already used are dropped, and the roll covers
        // only the probability still left. For example, options 40/30/30 with the first used leave
        // 60, so the roll is 0 to 59, the second option wins below 30, and the third below 60.
        if (node == curNode && history.Count > 0) {
            chosenBehaviourList = new List<Node.BehaviourOption>(node.BehaviourOptions);
            probabilityLeft = 100;
            foreach (Node.BehaviourOption behaviour in node.BehaviourOptions) {
                if (history.Contains(behaviour)) {
                    chosenBehaviourList.Remove(behaviour);
                    probabilityLeft -= behaviour.Probability;
                }
            }
        } else {
            chosenBehaviourList = new List<Node.BehaviourOption>(node.BehaviourOptions);
            probabilityLeft = 100;
            history.Clear();
        }

        // prevNode and curNode change only after the re-entry check above, which compares against
        // the old curNode.
        prevNode = curNode;
        curNode = node;
        // The roll covers all remaining percentage, so options totalling under 100 leave room for
        // no behaviour. For example, fresh options of 30 and 30 with a roll of 75 pass both bands,
        // so the member plays its filler with behaviour None.
        int rand = UnityEngine.Random.Range(0, probabilityLeft);

        if (chosenBehaviourList.Count == 0) {
            currentBehaviour = BehaviourType.None;
            SetFiller();
            return;
        }

        // Cumulative bands are tested for the first four options only.
        if (rand < chosenBehaviourList[0].Probability) {
            curOption = chosenBehaviourList[0];
        } else {
            if (chosenBehaviourList.Count == 1) {
                currentBehaviour = BehaviourType.None;
                SetFiller();
                return;
            }

            if (rand < chosenBehaviourList[0].Probability + chosenBehaviourList[1].Probability) {
                curOption = chosenBehaviourList[1];
            } else {
                if (chosenBehaviourList.Count == 2) {
                    currentBehaviour = BehaviourType.None;
                    SetFiller();
                    return;
                }

                if (rand < chosenBehaviourList[0].Probability + chosenBehaviourList[1].Probability + chosenBehaviourList[2].Probability) {
                    curOption = chosenBehaviourList[2];
                } else {
                    if (chosenBehaviourList.Count == 3) {
                        currentBehaviour = BehaviourType.None;
                        SetFiller();
                        return;
                    }

                    if (rand < chosenBehaviourList[0].Probability + chosenBehaviourList[1].Probability +
                                chosenBehaviourList[2].Probability + chosenBehaviourList[3].Probability) {
                        curOption = chosenBehaviourList[3];
                    } else {
                        currentBehaviour = BehaviourType.None;
                        SetFiller();
                        return;
                    }
                }
            }
        }

        // Recording the option lets a later re-entry of this node exclude it.
        history.Add(curOption);

        currentBehaviour = curOption.behaviourType;
        // With a wait, the member idles first, and Update calls SetBehaviourValues when the wait
        // ends.
        if (curOption.WaitTime > 0) {
            waitStart = Time.time;
            waitTime = curOption.WaitTime;
            inWait = true;
            SetFiller();
        } else {
            SetBehaviourValues();
        }

        // The event completes as soon as the option is chosen, even if its wait has not yet
        // elapsed.
        if (curOption.CompletesEvent) {
            LevelManager.instance.CompleteEvent();
        }
    }

    private void SetBehaviourValues() {
        switch (currentBehaviour) {
            case BehaviourType.MoveToPoint:
                // A node with no connections leaves toPoint null, and no movement leg is set up.
                if (curNode.NodeConnections.Count == 0) {
                    toPoint = null;
                    return;
                }

                toNode = curNode.NodeConnections[UnityEngine.Random.Range(0, curNode.NodeConnections.Count)];

                fromPoint = curNode;
                toPoint = toNode;
                if (toPoint == null) {
                    return;
                }

                startPos = curNode.transform.position;
                endPos = toNode.transform.position;
                startTime = Time.time;
                journeyLength = Vector3.Distance(startPos, endPos);

                // Leaving the node removes this member from its action nodes before it starts
                // walking.
                RemoveNPCAsTarget();
                animationCharacter.SetWalkSpeed(MoveSpeed);
                animationCharacter.SetWalking(1f);
                curProbability = 0;
                // Each option at the destination adds its Probability weighted by type: None -0.6,
                // MoveToPoint -0.2, InteractWithOthers 0.2, Provoke 0.6, Shank 1.0. For example,
                // Shank 50 and MoveToPoint 50 give 50 - 10 = 40.
                foreach (Node.BehaviourOption option in toNode.BehaviourOptions) {
                    curProbability += (1 - ((4 - (int)option.behaviourType) * 0.4f)) * option.Probability;
                }
                break;
            case BehaviourType.InteractWithOthers:
                actionStart = Time.time;
                actionTime = curOption.ActionTime;
                // Registers first so that members at the action nodes can pick this one, then
                // takes a partner from those registered at curNode. Without a partner the member
                // still talks but does not turn.
                SetNPCAsTarget();
                targetGangMember = GetTarget();
                animationCharacter.SetFiller(Character.animState.IdleAndTalking);
                if (targetGangMember != null) {
                    targetRot = Quaternion.LookRotation(targetGangMember.transform.position - transform.position);
                }
                break;
            case BehaviourType.Provoke:
                actionStart = Time.time;
                actionTime = curOption.ActionTime;
                SetNPCAsTarget();
                targetGangMember = GetTarget();
                if (targetGangMember != null) {
                    targetRot = Quaternion.LookRotation(targetGangMember.transform.position - transform.position);
                    animationCharacter.SetProvoking();
                } else {
                    // With no partner yet, Update calls SetProvoke each frame until one appears.
                    waitingToProvoke = true;
                    SetFiller();
                }
                break;
            case BehaviourType.Shank:
                actionStart = Time.time;
                actionTime = curOption.ActionTime;
                SetNPCAsTarget();
                // Without a target the member idles, and Update retries SetShank each frame.
                SetShank();
                if (targetGangMember == null) {
                    SetFiller();
                }
                break;
        }
    }

    private void ContinueBehaviour() {
        // Resumes after a freeze. Walking restarts from the current position toward toNode.
        // Actions keep only the time they had left: an action started at 10 s and frozen at 14 s
        // with actionTime 10 gives waitDiff 4, so 6 s remain from now. Shank and None are not
        // adjusted.
        switch (currentBehaviour) {
            case BehaviourType.MoveToPoint:
                startPos = transform.position;
                endPos = toNode.transform.position;
                startTime = Time.time;
                journeyLength = Vector3.Distance(startPos, endPos);
                animationCharacter.SetWalking(1);
                break;
            case BehaviourType.InteractWithOthers:
                float waitDiff = waitStart - actionStart;
                actionStart = Time.time;
                actionTime = actionTime - waitDiff;
                break;
            case BehaviourType.Provoke:
                waitDiff = waitStart - actionStart;
                actionStart = Time.time;
                actionTime = actionTime - waitDiff;
                break;
        }
    }

    private GangMember GetTarget() {
        // Picks at random among members that registered at curNode through SetNPCAsTarget; returns
        // null when there are none.
        if (curNode.GangMembersAtPoint.Count > 0) {
            return curNode.GangMembersAtPoint[UnityEngine.Random.Range(0, curNode.GangMembersAtPoint.Count)];
        }
        return null;
    }

    public void SetProvoke() {
        // Makes the chosen target turn toward this member and starts the taunt with a fresh timer.
        targetGangMember = GetTarget();
        if (targetGangMember != null) {
            targetGangMember.SetTargetted(this);
            animationCharacter.SetProvoking();
            actionStart = Time.time;
        }
    }

    public void SetShank() {
        // Taunts in place at first, and a shankTime of 2 reserves the last 2 s of the action for
        // the approach.
        targetGangMember = GetTarget();
        if (targetGangMember != null) {
            movingToShank = false;
            targetRot = Quaternion.LookRotation(targetGangMember.transform.position - transform.position);
            targetGangMember.SetTargetted(this);
            animationCharacter.SetProvoking();

            shankTime = 2f;
            shankPos = transform.position;
        }
    }

    public void KillNPC(Vector3 point) {
        // The ragdoll is enabled before the shot so the push lands on non-kinematic bodies.
        dead = true;
        animationCharacter.EnableRagdoll();
        animationCharacter.GetShot(point);
        hitEffect.transform.position = point;
        hitEffect.Play();
    }

    public void SetTargetted(GangMember other) {
        // other must not be null, since its position is read at once.
        targetGangMember = other;
        targetRot = Quaternion.LookRotation(targetGangMember.transform.position - transform.position);
    }

    private void MoveToShank() {
        movingToShank = true;
        // The stop point is 1.08 units short of the target on the line between them, and the speed
        // covers the gap in shankTime. For example, 5.08 units away gives a 4-unit approach at 2
        // units/s. The walk animation speed is the target distance divided by 3.5.
        shankPos = targetGangMember.transform.position - (targetGangMember.transform.position - transform.position).normalized * 1.08f;
        shankSpeed = (transform.position - shankPos).magnitude / shankTime;
        animationCharacter.SetWalking(Vector3.Distance(targetGangMember.transform.position, transform.position) / 3.5f);
    }

    private void Shank() {
        // Setting None ends the Shank case in Update, so this runs once. The victim's reaction is
        // invoked by method name after 3.8 s, so renaming Character.GetShanked breaks it without a
        // compile error. Both models switch to high detail.
        currentBehaviour = BehaviourType.None;
        GameManager.instance.ShankAnimation(transform, targetGangMember.transform);
        animationCharacter.SetShanking();
        animationCharacter.SetLOD(true);
        targetGangMember.animationCharacter.Invoke("GetShanked", 3.8f);
        targetGangMember.animationCharacter.SetLOD(true);
    }

    private void ShankTarget() {
        targetGangMember.animationCharacter.GetShanked();
    }

    // Update is called once per frame
    private void Update() {
        if (!GameManager.instance.GameStarted) {
            return;
        }

        if (dead) {
            return;
        }

        // Waits and freezes block all behaviour until they end. Standing up starts 3 s before a
        // surrender ends.
        if (inWait || frozen) {
            if (waitStart + waitTime > Time.time) {
                if (animationCharacter.curState == Character.animState.Surrendering && (waitStart + waitTime - Time.time) <= 3f) {
                    animationCharacter.SetSurrender(false);
                }
                return;
            }
            // A delayed option now starts, or a freeze resumes what it interrupted; inWait takes
            // precedence if both are set. ResetValues then restores the animation state from
            // before the surrender.
            if (inWait) {
                SetBehaviourValues();
            }
            else {
                ContinueBehaviour();
            }
            inWait = false;
            frozen = false;
            animationCharacter.ResetValues();
        }
        switch (currentBehaviour) {
            case BehaviourType.MoveToPoint:
                UpdateMoveLogic();
                // crimeProbability grows with progress toward the destination and is halved when
                // nobody waits there.
                float multiplier = (toNode.GangMembersAtPoint.Count != 0) ? 1f : 0.5f;
                crimeProbability = curProbability * fracJourney * multiplier;
                if (running) {
                    animationCharacter.SetWalkSpeed(MoveSpeed);
                }
                break;
            case BehaviourType.InteractWithOthers:
                // When the action ends, SetBehaviour rolls again on the same node, excluding
                // options already used.
                if (actionStart + actionTime < Time.time) {
                    SetBehaviour(curNode);
                } else {
                    if (targetGangMember != null && transform.rotation != targetRot) {
                        // Eases toward targetRot by 3 x deltaTime per frame, capped at 1 so a long
                        // frame snaps to the target without overshooting.
                        float step = Mathf.Min(3 * Time.deltaTime, 1);
                        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, step);
                    }
                }
                break;
            case BehaviourType.Provoke:
                if (targetGangMember != null) {
                    if (waitingToProvoke) {
                        targetGangMember.SetTargetted(this);
                        animationCharacter.SetProvoking();
                        actionStart = Time.time;
                        waitingToProvoke = false;
                    }
                    if (actionStart + actionTime < Time.time) {
                        SetBehaviour(curNode);
                    } else {
                        if (targetGangMember != null && transform.rotation != targetRot) {
                            float step = Mathf.Min(3 * Time.deltaTime, 1);
                            transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, step);
                        }
                    }
                } else {
                    SetProvoke();
                }
                break;
            case BehaviourType.Shank:
                if (targetGangMember != null) {
                    if (movingToShank) {
                        // MoveTowards lands exactly on shankPos, so the equality check fires once
                        // the member arrives.
                        if (transform.position != shankPos) {
                            transform.position = Vector3.MoveTowards(transform.position, shankPos, shankSpeed * Time.deltaTime);
                        } else {
                            Shank();
                        }
                    } else {
                        // The approach begins shankTime before the action ends.
                        if (actionStart + actionTime - shankTime < Time.time) {
                            MoveToShank();
                        }
                    }
                    float step = Mathf.Min(3 * Time.deltaTime, 1);
                    transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, step);
                } else {
                    SetShank();
                }
                break;
        }
    }

    public override void UpdatePoint(Node _startPoint = null) {
        // NPC calls this on arrival, and the destination becomes the new node.
        SetBehaviour(toPoint);
    }

    private void SetNPCAsTarget() {
        // Adds this member once to the target list of each action node of curNode.
        foreach (Node node in curNode.ActionNodes) {
            if (!node.GangMembersAtPoint.Contains(this)) {
                node.GangMembersAtPoint.Add(this);
            }
        }
    }

    private void RemoveNPCAsTarget() {
        // Removes the member from the same lists, so it must run while curNode is still the node
        // being left.
        foreach (Node node in curNode.ActionNodes) {
            if (node.GangMembersAtPoint.Contains(this)) {
                node.GangMembersAtPoint.Remove(this);
            }
        }
    }
}
