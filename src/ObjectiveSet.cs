using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One room's mission: the lookouts under ViewPoints, where the player starts, and the nodes that
/// each spawn one gang member.
/// </summary>
public class ObjectiveSet : MonoBehaviour
{
    public int AmountOfEvents;
    public int Par;

    public Transform ViewPoints;
    public Transform PlayerSpawn;

    public List<Node> SpawnNodes = new List<Node>();
}
