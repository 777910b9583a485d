/// <summary>
/// Read-only pair of a day number and a count for one fish deletion warning.
/// </summary>
public class FishDeleteWarningData {
    public FishDeleteWarningData( int day_, int count_ ) {
        day = day_;
        count = count_;
    }
    public int day { get; private set; }
    public int count { get; private set; }
}
