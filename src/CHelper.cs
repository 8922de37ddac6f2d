// The capture board's geometry: a cell is row * 10 + column, a distance counts king steps.
using System;
using System.Collections.Generic;

public static class CHelper
{
    const int COLUMNS = 10;
    const int REACH = 2;

    public static short get_distance(short from_cell, short to_cell)
    {
        int rows = Math.Abs(from_cell / COLUMNS - to_cell / COLUMNS);
        int columns = Math.Abs(from_cell % COLUMNS - to_cell % COLUMNS);
        return (short)Math.Max(rows, columns);
    }

    // Cells of the board within reach of cell that no player holds.
    public static List<short> find_available_cells(short cell, List<short> board, List<CPlayer> players)
    {
        List<short> near = find_neighbor_cells(cell, board, REACH);
        return near.FindAll((to_cell) => !players.Exists((player) => player.cells.Contains(to_cell)));
    }

    // Cells of the list within radius of cell, the cell itself left out.
    public static List<short> find_neighbor_cells(short cell, List<short> cells, int radius)
    {
        return cells.FindAll((other) => other != cell && get_distance(cell, other) <= radius);
    }
}
