// Stands in for the capture board's move record: the move CPlayerAgent.run picks and its score.
public class CellInfo
{
    public int score;
    public short from_cell;
    public short to_cell;
}
