/// <summary>
/// Read-only pair of an information id and the number stored for it.
/// </summary>
public class InfoNoData
{
    public InfoNoData(int id_, int no_)
    {
        id = id_;
        no = no_;
    }
    public int id { get; private set; }
    public int no { get; private set; }
}
