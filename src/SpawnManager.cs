/*
 * Provides prefab pools for enemies, characters and bosses, looked up by list index. Only enemies
 * are instantiated here, at the world origin with no rotation, and the new object is returned
 * through the out parameter.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour
{

    public static SpawnManager instance = null;

    public List<GameObject> EnemiesPool = new List<GameObject>();
    public List<GameObject> CharacterPool = new List<GameObject>();
    public List<GameObject> BossPool = new List<GameObject>();

    public void Init()
    {
        instance = this;
    }

    public void SpawnEnemy(out GameObject enemy, int prefab = 0)
    {
        // An index outside EnemiesPool throws ArgumentOutOfRangeException.
        enemy = Instantiate(EnemiesPool[prefab], Vector3.zero, Quaternion.identity);
    }

    public GameObject GetCharacter(int index)
    {
        return CharacterPool[index];
    }
    public GameObject GetBoss(int index)
    {
        return BossPool[index];
    }

}
