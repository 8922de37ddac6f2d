// A move of the capture board (from cell, to cell) with its score, as CPlayerAgent.run picks it.
public class CellInfo
{
    public int score;
    public short from_cell;
    public short to_cell;
}
