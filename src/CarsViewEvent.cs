/// <summary>
/// 车库界面发给中介者的消息
/// </summary>
public enum CarsViewEvent
{
    /// <summary>
    /// The presenter parses message strings by these names, so renaming one changes which message
    /// matches.
    /// </summary>
    Back,
    Play,
    NextCar,
    PreCar,
    BuyCar,
    Rate,
    Share,
    FreeCoins,
    Rank,
    UpSpeed,
    UpBrake,
    UpFuel,
    UpAcc,
    Level,
    Set,
    Color,
}
