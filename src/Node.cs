/*
 * Authoring data for one waypoint: how the spawned member looks, its crime settings, its
 * connections, the behaviour options GangMember.SetBehaviour rolls, and the members registered
 * here as targets.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Node : MonoBehaviour {
    [System.Serializable]
    public class BehaviourOption {
        public GangMember.BehaviourType behaviourType;
        /// <summary>
        /// A percentage out of 100. If the options total less than 100, the rest is the chance of
        /// no behaviour.
        /// </summary>
        public int Probability;
        public float ActionTime;
        public float WaitTime;
        public bool CompletesEvent;
    }

    #region Public Variables
    public float CrimeProbability;

    public GangMember.BodyType NPCBodyType;
    public GangMember.RaceType NPCRaceType;
    public GangMember.FillerType NPCFillerType;

    public bool CommitsCrime;

    public List<Node> NodeConnections = new List<Node>();

    public List<BehaviourOption> BehaviourOptions = new List<BehaviourOption>();
    public List<Node> ActionNodes = new List<Node>();

    public float Speed = 1f;
    [Range(0, 4)]
    public float pathWidth = 1f;
    #endregion

    #region Private Variables
    public List<GangMember> GangMembersAtPoint = new List<GangMember>();
    #endregion
}
