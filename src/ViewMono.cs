/*
 * Indexes a panel's Text and Image children by object name when the panel initialises, so later
 * updates can address them by name. Buttons are looked up by name on each call instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板基类：按物体名字找到面板下的文本、图片和按钮
/// </summary>
/// <typeparam name="Mediator"></typeparam>
public class ViewMono<Mediator> : ObjMono<Mediator> where Mediator : MonoBehaviour
{
    protected Dictionary<string, Text> TxtDict = new Dictionary<string, Text>();
    protected Dictionary<string, Image> ImgDict = new Dictionary<string, Image>();

    /// <summary>
    /// 初始化面板，收集UI并注册按钮
    /// </summary>
    protected override void InitObj()
    {
        foreach (var txt in GetComponentsInChildren<Text>(true))
            TxtDict[txt.name] = txt;
        foreach (var img in GetComponentsInChildren<Image>(true))
            ImgDict[img.name] = img;
        InitButton();
    }

    /// <summary>
    /// 更新文本
    /// </summary>
    protected void UpdateText(string txtName, object value)
    {
        // An unknown name throws KeyNotFoundException.
        TxtDict[txtName].text = value.ToString();
    }

    protected Button GetButton(string btnName)
    {
        // Searches again on every call; First throws InvalidOperationException when no button has
        // that name.
        return ViewObject.GetComponentsInChildren<Button>(true).First(btn => btn.name == btnName);
    }

    /// <summary>
    /// 设置按钮是否可交互
    /// </summary>
    protected void SetButtonInteractable(string btnName, bool b)
    {
        GetButton(btnName).interactable = b;
    }

    public virtual void ShowPanel()
    {
        ShowObj();
    }

    public virtual void HidePanel()
    {
        HideObj();
    }
}
