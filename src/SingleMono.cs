using UnityEngine;

/// <summary>
/// SingleMono : 单例类。需要使用MonoBehaviour的方法。继承这个单例后本身也继承了MonoBehavior功能
/// </summary>
public class SingleMono<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// 获取单例实例
    /// </summary>
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        //赋值实例
        Instance = this as T;
    }
}
