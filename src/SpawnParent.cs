/*
 * Awake sets up PoolManager's pools and gives it an empty carAIactive list. FixedUpdate keeps this
 * object 200 units ahead of play on z, keeping the x and y it had at Start. SpawnCar activates
 * every entry in spawnCars.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnParent : MonoBehaviour
{
    [HideInInspector]
    public GameObject play;
    public GameObject[] spawnCars;
    Vector3 temp;

    void Awake()
    {
        PoolManager.Instance.InitAllPool();
        PoolManager.Instance.carAIactive = new List<GameObject>();
    }

    void Start()
    {
        temp.x = transform.position.x;
        temp.y = transform.position.y;
        temp.z = transform.position.z;
    }

    void FixedUpdate()
    {
        // play must already be assigned by the first FixedUpdate; GamePlay.Start assigns it.
        temp.z = play.transform.position.z + 200;
        transform.position = temp;
    }

    public void SpawnCar()
    {
        for (int i = 0; i < spawnCars.Length; i++)
        {
            spawnCars[i].SetActive(true);
        }
    }
}
