using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Peoples a campaign room: one gang member for each spawn node of the set, each with a crime bar.
/// </summary>
public class ObjectiveManager : MonoBehaviour
{
    public static ObjectiveManager instance;

    public ObjectiveSet currentObjectiveSet;

    public List<Transform> NPCs = new List<Transform>();

    public void Init()
    {
        instance = this;
    }

    public void StartObjectiveSet(ObjectiveSet set)
    {
        ClearObjectiveSet();
        currentObjectiveSet = set;

        foreach (Node node in set.SpawnNodes)
        {
            SpawnNPC(node);
        }
    }

    public void SpawnNPC(Node node)
    {
        GameObject enemy;
        SpawnManager.instance.SpawnEnemy(out enemy);
        enemy.transform.position = node.transform.position;
        enemy.transform.rotation = node.transform.rotation;

        GangMember member = enemy.GetComponent<GangMember>();
        member.SetData(node);
        NPCs.Add(enemy.transform);

        UIManager.instance.AddStatsBar(member);
    }

    /// <summary>
    /// Members register themselves on nodes while they act, so every node is emptied with them.
    /// </summary>
    public void ClearObjectiveSet()
    {
        foreach (Transform npc in NPCs)
        {
            Destroy(npc.gameObject);
        }
        NPCs.Clear();

        foreach (Node node in FindObjectsOfType(typeof(Node)) as Node[])
        {
            node.GangMembersAtPoint.Clear();
        }
    }
}
