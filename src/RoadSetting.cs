/*
 * Recycles road segments in a ring. SetNextRoad moves the current segment forward along z by
 * distance times the segment count, then moves on to the next index and wraps back to 0. With 4
 * roads and distance 100, a segment at z 0 moves to z 400. When there are more than 3 segments,
 * all are activated and then the current and previous ones are hidden.
 */
using UnityEngine;

public class RoadSetting : MonoBehaviour {

    public static RoadSetting Instance;

    public GameObject[] roads;

    public float[] roadWay;

    private int currentRoad = 0;

    private float temp;

    public float distance;

    private GameObject map1;

    private GameObject map2;

    private Vector3 v;

    void Awake()
    {
        Instance = this;
        v = Vector3.zero;
    }

    public void SetNextRoad() {
        if (roads.Length > 3)
        {
            for (int i = 0; i < roads.Length; i++)
            {
                roads[i].gameObject.SetActive(true);
            }
            roads[currentRoad].gameObject.SetActive(false);

            // When the current index is 0, the previous segment is taken to be the last one in the
            // ring.
            if (currentRoad - 1 < 0)//前边没道路了，就把后边的道路关闭
            {
                roads[roads.Length - 1].gameObject.SetActive(false);
            }
            else
            {
                roads[currentRoad - 1].gameObject.SetActive(false);
            }
        }
        v.z = distance * roads.Length + roads[currentRoad].gameObject.transform.localPosition.z;
        roads[currentRoad].transform.localPosition = v;
        currentRoad += 1;//道路走1,执行下1个道路

        if (currentRoad > roads.Length - 1)//所有道路都走过一遍了，
        {
            currentRoad = 0;//回到第1个道路，累加
        }
    }
}
