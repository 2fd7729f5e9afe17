/*
 * Holds one campaign room's inspector settings: rewards, XP, recommended power, and the objective
 * sets that LevelManager starts from, using the first one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CampaignLevel : MonoBehaviour {

    public int Index;
    public string Name;
    public bool Unlocked;
    public int BaseReward;
    public int VideoReward;
    public int BaseXP;
    public int ParReward;
    public int PacifistReward;
    public int RecommendedPower;
    public List<ObjectiveSet> ObjectiveSets = new List<ObjectiveSet>();
}
