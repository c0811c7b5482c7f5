/*
 * Spawns pooled AI cars at this object's position and rotation on a random timer. A spawn needs no
 * AI car inside the trigger and fewer than 15 active pooled AI cars. The first wait is 2–6 seconds
 * and later ones are 10–15. When the last AI car leaves the trigger, the wait restarts at 1–3
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnCar : MonoBehaviour
{
    private float timer;
    private float restime;
    private bool can = true;
    /// <summary>
    /// Pool keys are "CarAI" plus an entry from this list, which leaves out 16.
    /// </summary>
    private int[] carAINumbers = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 17, 18, 19 };

    List<GameObject> aiList = new List<GameObject>();

    void Start()
    {
        restime = UnityEngine.Random.Range(2f, 6f);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > restime && can)
        {
            if (PoolManager.Instance.carAIactive.Count < 15)
            {
                int r = UnityEngine.Random.Range(0, carAINumbers.Length);
                GameObject go = PoolManager.Instance.GetObject("CarAI" + carAINumbers[r], true);
                go.transform.position = transform.position;
                go.transform.rotation = transform.rotation;
                go.SendMessage("BeforeGetObject", SendMessageOptions.DontRequireReceiver);
            }
            // The timer resets even when the pool limit blocks a spawn.
            timer = 0;
            restime = UnityEngine.Random.Range(10f, 15f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "AI")
        {
            can = false;
            aiList.Add(col.gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "AI")
        {
            aiList.Remove(col.gameObject);
            if (aiList.Count == 0)
            {
                can = true;
                timer = 0;
                restime = UnityEngine.Random.Range(1f, 3f);
            }
        }
    }
}
