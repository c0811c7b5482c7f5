/*
 * Lazily creates one T with new T() the first time Instance is read. Later reads return that same
 * object, and a lock with a second null check means only one instance is created.
 */
using System;
using UnityEngine;

/// <summary>
/// Single : 单例类。需要生命周期、没有继承关系使用。只需要继承该基类即可成为单例
/// </summary>
public class Single<T> where T : class, new()
{
    private static T m_instance = default(T);

    private static readonly object m_lock = new object();

    /// <summary>
    /// 获取单例实例。多线程安全
    /// </summary>
    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (m_lock)
                {
                    if (m_instance == null)
                        m_instance = new T();
                }
            }

            return m_instance;
        }
    }
}
