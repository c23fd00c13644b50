/*
 * Spawns items on a countdown. When the timer runs out, it picks a random spawn point. If that
 * point is free, it picks a random prefab and steps cyclically until the point accepts one,
 * instantiates it, assigns it and waits a new random time. An occupied point is retried after 1 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemsManager : MonoBehaviour
{
    [SerializeField] private List<Item> itemsPrefabs;
    [SerializeField] private List<SpawnPoint> spawnPoints;
    [SerializeField] private int minTimeBetweenSpawns = 2;
    [SerializeField] private int maxTimeBetweenSpawns = 5;
    [SerializeField] private float timeAvailable;
    private float currTime;

    private void Start()
    {
        currTime = GetRandom(minTimeBetweenSpawns, maxTimeBetweenSpawns);
    }

    private void Update()
    {
        currTime -= Time.deltaTime;

        if (currTime < 0)
        {
            // Random.Range with ints excludes the maximum, so this always yields a valid index
            // from 0 to Count - 1.
            int rnd = GetRandom(0, spawnPoints.Count);

            if (spawnPoints[rnd].CanSetItem())
            {
                int rndItem = GetRandom(0, itemsPrefabs.Count);
                while (!spawnPoints[rnd].CanHoldItem(rndItem))
                {
                    // Steps cyclically through the prefabs. For example, with 4 prefabs, index 3
                    // is followed by 0.
                    rndItem = (rndItem + 1) % itemsPrefabs.Count;
                }
                Item item = Instantiate(itemsPrefabs[rndItem]);
                spawnPoints[rnd].SetItem(item);

                Debug.Log("SpawnPoint");
                currTime = GetRandom(minTimeBetweenSpawns, maxTimeBetweenSpawns);
            }
            else
            {
                // si no spawnea porque el punto ya esta ocupado, volver a probar en 1 segundo
                currTime = 1;
            }
        }
    }

    /// <summary>
    /// Uses the integer overload, so GetRandom(2, 5) yields 2, 3 or 4 seconds.
    /// </summary>
    public int GetRandom(int _min, int _max)
    {
        return Random.Range(_min, _max);
    }
}
