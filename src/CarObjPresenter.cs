using UnityEngine;

/// <summary>
/// 车辆模型的中介者：CarObj 不发消息，这里不用处理
/// </summary>
public class CarObjPresenter : MonoBehaviour
{
}
