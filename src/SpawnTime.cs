/*
 * Keeps one AddTime instance, hidden at Start. Once more than 5 seconds have passed and it is
 * hidden, it is shown on a random lane at this object's y and z.
 */
using UnityEngine;

public class SpawnTime : MonoBehaviour
{
    private float timer;
    [SerializeField]
    private GameObject AddTime;
    [HideInInspector]
    public GameObject go;
    private float[] roadWay;
    private float restartime = 5;

    void Start()
    {
        go = Instantiate(AddTime);
        go.SetActive(false);
        roadWay = RoadSetting.Instance.roadWay;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > restartime && !go.activeSelf)
        {
            go.SetActive(true);
            // Random.Range with int arguments excludes 4, so it picks an index from 0 to 3 and
            // roadWay needs at least 4 entries.
            go.transform.position = new Vector3(roadWay[UnityEngine.Random.Range(0,4)], this.transform.position.y, this.transform.position.z);
            timer = 0;
        }
    }
}
