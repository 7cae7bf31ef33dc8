//掩体点信息：掩体名、掩体层、掩体上的点位(0中 1左 2右)
public struct Blindage
{
    public string name;
    public int layer;
    public int point;
}
