/// <summary>
/// 关卡数据
/// </summary>
public class Level
{
    public int Index;
    public string Name;
    public int Star;
    public bool Lock;
}
