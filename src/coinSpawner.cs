/*
 * Each spawner has a one-in-two chance of creating, after 1.2 seconds, a randomly chosen coin
 * prefab as its own child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class coinSpawner : MonoBehaviour
{

    int spawn;
    public GameObject[] coin;

    // Use this for initialization
    void Start()
    {
        spawn = Random.Range(0, 2);
        if (spawn == 1)
        {
            StartCoroutine(delaying());
        }

    }

    IEnumerator delaying()
    {
        yield return new WaitForSeconds(1.2f);
        // The integer overload excludes its maximum, so any index from 0 to coin.Length − 1 can be
        // picked.
        GameObject spawnedCoin = Instantiate(coin[Random.Range(0, coin.Length)], transform.position, transform.rotation);
        spawnedCoin.transform.SetParent(gameObject.transform);
    }
}
