/*
 * Turns CarsView messages into garage actions: buying and upgrading cars, browsing the list,
 * rewarded coins, settings, car colour, the level list and starting a race. Awake hooks the view's
 * message callback before Start shows the current car. Every change to coins or stats goes through
 * Save, which persists CarManager and refreshes the view. Upgrade caps (200 speed, 20 brake, 10
 * fuel, 10 acceleration) appear both in OnMessage and in UpdateInfo's button checks.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// 车库界面的中介者：处理CarsView 发来的消息
/// </summary>
public class CarsViewPresenter : MonoBehaviour
{
    private const string RateUrl = "market://details?id=com.traffic.racer";
    private const string ShareUrl = "https://play.google.com/store/apps/details?id=com.traffic.racer";
    //看完广告得到的金币
    private const int FreeCoins = 200;
    /// <summary>
    /// Car colours cycled by the Color message.
    /// </summary>
    private static readonly Color[] colors = { Color.white, Color.red, Color.blue };

    private CarsView view;
    /// <summary>
    /// Starts at 0 (white), so the first Color press gives red, and the third returns to white.
    /// </summary>
    private int colorIndex;

    void Awake()
    {
        view = GetComponent<CarsView>();
        view.OnSendMessage = OnMessage;
    }

    void Start()
    {
        ShowCar();
    }

    private void OnMessage(string v, object o)
    {
        CarManager cm = CarManager.Instance;
        Car car = cm.currentCar;
        // Messages are event names; a name that matches no event makes Enum.Parse throw
        // ArgumentException.
        switch ((CarsViewEvent)Enum.Parse(typeof(CarsViewEvent), v))
        {
            case CarsViewEvent.Back:
                Application.Quit();
                break;
            case CarsViewEvent.Play:
                Play();
                break;
            case CarsViewEvent.NextCar:
                Browse(1);
                break;
            case CarsViewEvent.PreCar:
                Browse(-1);
                break;
            case CarsViewEvent.BuyCar:
                // Buys only a locked car the player can afford: 3000 coins buying Car1 at 2000
                // leaves 1000.
                if (car.Locked && cm.coins >= car.price)
                {
                    cm.coins -= car.price;
                    car.Locked = false;
                    Save();
                }
                break;
            case CarsViewEvent.Rate:
                Application.OpenURL(RateUrl);
                break;
            case CarsViewEvent.Share:
                Application.OpenURL(ShareUrl);
                break;
            case CarsViewEvent.FreeCoins:
                // Coins are granted in OnAdResult, not here.
                Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = OnAdResult });
                break;
            case CarsViewEvent.Rank:
                Social.ShowLeaderboardUI();
                break;
            case CarsViewEvent.UpSpeed:
                // Speed rises by 10 per purchase and is capped: at 195 it becomes 200, and at 200
                // nothing is charged.
                Upgrade(ref car.MaxSpeed, 10, 200);
                break;
            case CarsViewEvent.UpBrake:
                Upgrade(ref car.Brake, 1, 20);
                break;
            case CarsViewEvent.UpFuel:
                Upgrade(ref car.Fuel, 1, 10);
                break;
            case CarsViewEvent.UpAcc:
                Upgrade(ref car.Acc, 1, 10);
                break;
            case CarsViewEvent.Level:
                ShowLevels();
                break;
            case CarsViewEvent.Set:
                SetManager.Instance.Mute = !SetManager.Instance.Mute;
                break;
            case CarsViewEvent.Color:
                colorIndex = (colorIndex + 1) % colors.Length;
                // Recolours only the displayed car's material; the colour is not saved.
                view.CurrCarObj.GetComponent<LineCarControl>().bodyMaterial.color = colors[colorIndex];
                break;
        }
    }

    /// <summary>
    /// 展示当前车辆和信息
    /// </summary>
    private void ShowCar()
    {
        view.ShowCar(CarManager.Instance.currentCar.name);
        UpdateInfo();
    }

    private void UpdateInfo()
    {
        Car car = CarManager.Instance.currentCar;
        view.UpdatePlayerCoin(CarManager.Instance.coins);
        view.UpdateInfo(car);
        // These limits must match the max values passed to Upgrade, or a button could stay enabled
        // while Upgrade refuses.
        view.UpdateUpSpeed(car.MaxSpeed < 200);
        view.UpdateUpBrake(car.Brake < 20);
        view.UpdateUpFuel(car.Fuel < 10);
        view.UpdateUpAcc(car.Acc < 10);
    }

    private void Save()
    {
        CarManager.Instance.Save();
        UpdateInfo();
    }

    /// <summary>
    /// 前后浏览车辆，首尾相接
    /// </summary>
    private void Browse(int step)
    {
        CarManager cm = CarManager.Instance;
        // Adding Count keeps the index non-negative: with three cars, index 0 and step −1 give (0
        // − 1 + 3) % 3 = 2, the last car.
        cm.currentCar = cm.cars[(cm.cars.IndexOf(cm.currentCar) + step + cm.cars.Count) % cm.cars.Count];
        // Saving here makes the browsed car the selected one for the next start.
        cm.Save();
        ShowCar();
    }

    /// <summary>
    /// 付费升级一项属性，不超过最大值
    /// </summary>
    private void Upgrade(ref float stat, float step, float max)
    {
        // Returns without charging when coins are below UpPrice or the stat is already at its cap.
        if (CarManager.Instance.coins < CarManager.UpPrice || stat >= max)
            return;
        CarManager.Instance.coins -= CarManager.UpPrice;
        stat = Mathf.Min(stat + step, max);
        Save();
    }

    private void OnAdResult(ShowResult result)
    {
        // Only a finished ad pays; skipped or failed results change nothing.
        if (result == ShowResult.Finished)
        {
            CarManager.Instance.coins += FreeCoins;
            Save();
        }
    }

    /// <summary>
    /// 当前车辆已解锁时进入游戏场景
    /// </summary>
    private void Play()
    {
        // A locked car blocks the race, whether it was started from Play or from a level click.
        if (!CarManager.Instance.currentCar.Locked)
            SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// 关卡列表：每一项显示一个关卡
    /// </summary>
    private void ShowLevels()
    {
        UILevel[] items = view.GetComponentsInChildren<UILevel>(true);
        Level[] levels = GameMgr.Instance.levels;
        // Stops at the shorter of the two lists, so extra items or levels are left unset.
        for (int i = 0; i < items.Length && i < levels.Length; i++)
        {
            items[i].UpdateInfo(levels[i]);
            items[i].OnClickLevel = OnClickLevel;
        }
    }

    /// <summary>
    /// 点击开放的关卡：设为当前关卡并开始游戏
    /// </summary>
    private void OnClickLevel(int index)
    {
        // The index counts from 1, so index 1 selects levels[0].
        Level lev = GameMgr.Instance.levels[index - 1];
        if (lev.Lock)
            return;
        GameMgr.Instance.currentLevel = lev;
        Play();
    }
}
