/*
 * Marks a spawn point that carries an integer radar level set in the inspector.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {

    public int radarLevel;

}
