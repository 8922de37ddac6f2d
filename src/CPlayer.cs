// A player of the capture board: the cells its pieces hold.
using System.Collections.Generic;

public class CPlayer
{
    public List<short> cells = new List<short>();
}
