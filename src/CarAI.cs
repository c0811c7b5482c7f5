using UnityEngine;

/// <summary>
/// 路上的AI车辆
/// </summary>
public class CarAI : MonoBehaviour
{
    //速度（米/秒）
    public float speed;

    /// <summary>
    /// 从对象池取出时换一个随机速度
    /// </summary>
    void BeforeGetObject()
    {
        speed = Random.Range(8f, 16f);
    }

    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }
}
