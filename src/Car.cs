/// <summary>
/// 车辆数据
/// </summary>
public class Car
{
    //车辆Prefab 的路径
    public string name;
    public int price;
    public float MaxSpeed;
    public float Brake;
    public float Fuel;
    public float Acc;
    public bool Locked;
}
