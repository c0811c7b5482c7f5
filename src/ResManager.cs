using UnityEngine;

/// <summary>
/// 资源管理
/// </summary>
public class ResManager : Single<ResManager>
{
    /// <summary>
    /// 从Resources 加载资源
    /// </summary>
    public Object LoadPrefab(string path)
    {
        return Resources.Load(path);
    }
}
