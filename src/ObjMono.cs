using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 逻辑节点基类
/// </summary>
/// <typeparam name="Mediator"></typeparam>
public class ObjMono<Mediator> : MonoBehaviour where Mediator : MonoBehaviour
{
    /// <summary>
    /// 向Presenter发送消息的委托
    /// </summary>
    public delegate void ViewDelegate(string v, object o = null);

    /// <summary>
    /// 向Presenter发送消息的回调
    /// </summary>
    public ViewDelegate OnSendMessage;

    /// <summary>
    /// 挂载对象
    /// </summary>
    [HideInInspector]
    protected GameObject ViewObject;

    #region 生命周期方法

    /// <summary>
    /// 挂载Awake初始化
    /// </summary>
    protected virtual void Awake()
    {
        //获取当前挂载对象
        ViewObject = gameObject;

        //添加中介者
        gameObject.AddComponent<Mediator>();

        //初始化面板
        InitObj();
    }

    #endregion

    #region 底层面板点击方法

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void InitObj()
    {
    }

    /// <summary>
    /// 按钮初始化
    /// </summary>
    protected virtual void InitButton()
    {
        //获取当前界面下的所有按钮
        var btns = ViewObject.transform.GetComponentsInChildren<Button>();

        //遍历按钮，以btn开头简单区分UGUI按钮
        foreach (var btn in btns)
        {
            if (btn.name.StartsWith("btn"))
            {
                //通知中介这个按钮被点击
                btn.onClick.AddListener(() => { HandButton(btn.gameObject); });
            }
        }
    }

    /// <summary>
    /// 把UGUI按钮点击事件传给中介
    /// </summary>
    /// <param name="btn"></param>
    /// <returns></returns>
    protected virtual bool HandButton(GameObject btn)
    {
        if(OnSendMessage == null)
        {
            return true;
        }else
        {
            return false;
        }
    }

    #endregion

    #region 显示和隐藏面板
    /// <summary>
    /// 显示
    /// </summary>
    public virtual void ShowObj()
    {
        //不活跃则设置为活跃
        if (!ViewObject.activeSelf)
            ViewObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public virtual void HideObj()
    {
        //为活跃则设置为不活跃
        if (ViewObject.activeSelf)
            ViewObject.SetActive(false);
    }
    #endregion
}
