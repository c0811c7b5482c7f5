/*
 * Drives the car selection screen. Each named button click becomes a CarsViewEvent message sent
 * through OnSendMessage. ShowCar keeps one display model parented under CarPos, and UpdateInfo
 * fills the stat texts, bars and lock state from a Car. ShowPanel activates CarPos; HidePanel
 * destroys the model and deactivates CarPos before hiding the panel. ShowCar destroys any earlier
 * model first, so at most one model exists at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarsView : ViewMono<CarsViewPresenter>
{
    [SerializeField]
    private Transform CarPos;

    /// <summary>
    /// The one displayed model instance, or null when none is shown; ShowCar and DestroyCar are the
    /// only places here that change it.
    /// </summary>
    [HideInInspector]
    public GameObject CurrCarObj;
    [SerializeField]
    private GameObject objLock;
    [SerializeField]
    private Dropdown selController;
    /// <summary>
    /// 是否锁住
    /// </summary>
    public bool Lock
    {
        // Setting true shows the lock overlay and makes the color and play buttons
        // non-interactable; setting false reverses both.
        set
        {
            objLock.SetActive(value);

            //禁止交互
            //这里最好做成 code 禁用，而不是GameObject 的禁用
            //不然的话后续如果添加特效等形式，禁止按钮的方式就会失效
            SetButtonInteractable("btnColor", !value);
            SetButtonInteractable("btnPlay", !value);
        }
    }

    /// <summary>
    /// 处理按钮
    /// </summary>
    /// <param name="btn"></param>
    /// <returns></returns>
    protected override bool HandButton(GameObject btn)
    {

        // The base returns true when OnSendMessage is null, so messages are only sent when a
        // listener is attached.
        if (!base.HandButton(btn))
        {
            // Each button name maps to the CarsViewEvent of the same meaning, sent as its string
            // name; names with no case are ignored.
            switch (btn.name)
            {
                case "btnBack"://返回
                    OnSendMessage(CarsViewEvent.Back.ToString());
                    break;
                case "btnPlay"://游戏场景开始游戏
                    OnSendMessage(CarsViewEvent.Play.ToString());
                    break;
                case "btnNextCar"://下一个汽车
                    OnSendMessage(CarsViewEvent.NextCar.ToString());
                    break;
                case "btnPreCar"://前一个汽车
                    OnSendMessage(CarsViewEvent.PreCar.ToString());
                    break;
                case "btnBuyCar":
                    OnSendMessage(CarsViewEvent.BuyCar.ToString());
                    break;
                case "btnRate":
                    OnSendMessage(CarsViewEvent.Rate.ToString());
                    break;
                case "btnShare":
                    OnSendMessage(CarsViewEvent.Share.ToString());
                    break;
                case "btnGetFree":
                    OnSendMessage(CarsViewEvent.FreeCoins.ToString());
                    break;
                case "btnRank":
                    OnSendMessage(CarsViewEvent.Rank.ToString());
                    break;
                case "btnUpSpeed":
                    OnSendMessage(CarsViewEvent.UpSpeed.ToString());
                    break;
                case "btnUpBrake":
                    OnSendMessage(CarsViewEvent.UpBrake.ToString());
                    break;
                case "btnUpFuel":
                    OnSendMessage(CarsViewEvent.UpFuel.ToString());
                    break;
                case "btnUpAcc":
                    OnSendMessage(CarsViewEvent.UpAcc.ToString());
                    break;
                case "btnLevel":
                    OnSendMessage(CarsViewEvent.Level.ToString());
                    break;
                case "btnSet":
                    OnSendMessage(CarsViewEvent.Set.ToString());
                    break;
                case "btnColor":
                    OnSendMessage(CarsViewEvent.Color.ToString());
                    break;
            }
        }
        // Returns true whether or not a message was sent.
        return true;
    }

    /// <summary>
    /// 展示玩家金币变化
    /// </summary>
    /// <param name="coin"></param>
    public void UpdatePlayerCoin(int coin)
    {
        // Writes the coin count into the text element named txtPlayerCoin.
        UpdateText("txtPlayerCoin", coin);
    }

    /// <summary>
    /// 展示当前车辆模型
    /// </summary>
    /// <param name="carName">car name.</param>
    public void ShowCar(string carName)
    {
        //先销毁当前模型
        DestroyCar();

        //得到要赋值的Prefab
        GameObject prefab = ResManager.Instance.LoadPrefab(carName) as GameObject;
        // The loaded prefab must contain a Rigidbody, because GetComponent below is used without a
        // null check.
        CurrCarObj = GameObject.Instantiate(prefab);

        //因为Scene 里的模型已经处理了位置和旋转，所以这里只给他设定Pos 
        Rigidbody rigidbody = CurrCarObj.GetComponent<Rigidbody>();
        // Kinematic so physics cannot move or drop the display model.
        rigidbody.isKinematic = true;
        //车辆需要先放好
        CurrCarObj.transform.SetParent(CarPos, false);
        // Places the car 0.1 units above the CarPos origin.
        CurrCarObj.transform.localPosition = new Vector3(0, 0.1f, 0);
        CurrCarObj.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// 激活车辆位置
    /// </summary>
    public void ActiveDown()
    {
        // Only changes the active state when it differs, so repeated calls do nothing.
        if (!CarPos.gameObject.activeSelf)
            CarPos.gameObject.SetActive(true);
    }
    /// <summary>
    /// 禁用车辆位置
    /// </summary>
    public void DisActiveDown()
    {
        if (CarPos.gameObject.activeSelf)
            CarPos.gameObject.SetActive(false);
    }
    /// <summary>
    /// 更新车辆信息UI
    /// </summary>
    /// <param name="car"></param>
    public void UpdateInfo(Car car)
    {
        // Prices and stats are shown as text first; the bars below show the same values as
        // fractions.
        UpdateText("txtCarCoin", car.price);

        UpdateText("txtMaxSpeed", car.MaxSpeed);
        UpdateText("txtMaxFuel", car.Fuel);
        UpdateText("txtBrake", car.Brake);
        UpdateText("txtAcc", car.Acc);

        // Full-scale values for the bars: speed 200, brake 20, fuel and acceleration 10.
        ImgDict["imgSpeed"].fillAmount = car.MaxSpeed / 200;
        ImgDict["imgBrake"].fillAmount = car.Brake / 20;
        ImgDict["imgFuel"].fillAmount = car.Fuel / 10;
        ImgDict["imgAcc"].fillAmount = car.Acc / 10;

        // Set last, so the button states match the car just shown.
        this.Lock = car.Locked;
    }

    /// <summary>
    /// 销毁车辆
    /// </summary>
    public void DestroyCar()
    {
        // Clearing the reference after Destroy lets the next ShowCar or HidePanel call skip the
        // destroy step.
        if (null != CurrCarObj)
        {
            GameObject.Destroy(CurrCarObj);
            CurrCarObj = null;

        }
    }

    /// <summary>
    /// 面板显示和隐藏，操作部分车辆显示
    /// </summary>
    public override void ShowPanel()
    {
        // CarPos is activated after the panel itself is shown.
        base.ShowPanel();
        ActiveDown();
    }

    public override void HidePanel()
    {
        // The model is destroyed and CarPos deactivated before the base hides the panel.
        DestroyCar();
        DisActiveDown();
        base.HidePanel();
    }

    public void UpdateUpSpeed(bool b)
    {
        // Each UpdateUp method turns one upgrade button on or off, passing b straight to
        // interactable.
        GetButton("btnUpSpeed").interactable = b;
    }
    public void UpdateUpFuel(bool b)
    {
        GetButton("btnUpFuel").interactable = b;
    }
    public void UpdateUpAcc(bool b)
    {
        GetButton("btnUpAcc").interactable = b;
    }
    public void UpdateUpBrake(bool b)
    {
        GetButton("btnUpBrake").interactable = b;
    }
}
