/*
 * Picks a move for a board-game turn: for each attacker cell it finds the best-scoring reachable
 * cell, then returns one move at random from those tied at the highest score.
 */
using System.Collections.Generic;

public class CPlayerAgent
{

    public CPlayerAgent()
    {
    }

    public CellInfo run(List<short> board, List<CPlayer> players, List<short> attacker_cells, List<short> victim_cells)
    {
        int total_best_score = -1;
        List<CellInfo> cell_scores = new List<CellInfo>();
        attacker_cells.ForEach((cell) =>
        {
            int best_score = -1;
            // Starts below any score, so the first reachable cell is taken even when every move
            // scores 0; only a strictly higher score replaces it, so ties keep the first in list order.
            short  best_cell = 0;

            List<short> available_cells = CHelper.find_available_cells(cell, board, players);
            available_cells.ForEach((to_cell) =>
            {
                int score = this.calc_score(cell, to_cell, victim_cells);
                if (best_score < score)
                {
                    best_cell = to_cell;
                    best_score = score;
                }
            });

            // Starts below any score too: an attacker with no reachable cell keeps -1 and loses to any that can move.
            if (total_best_score < best_score)
                total_best_score = best_score;

            CellInfo info = new CellInfo();
            info.score = best_score;
            info.from_cell = cell;
            info.to_cell = best_cell;
            cell_scores.Add(info);
        });

        List<CellInfo> the_best_cells = cell_scores.FindAll((CellInfo info) =>
        {
            return info.score == total_best_score;
        });

        System.Random rnd = new System.Random();
        // attacker_cells must be non-empty: otherwise the list is empty and index 0 does not
        // exist.
        int index = rnd.Next(0, the_best_cells.Count);
        return the_best_cells[index];
    }

    /// <summary>
    /// A move of distance 1 or less earns 1 point, plus one per victim cell adjacent to the
    /// destination: an adjacent move beside two victims scores 3.
    /// </summary>
    private int calc_score(short from_cell, short to_cell, List<short> victim_cells)
    {
        int point = 0;

        short distance = CHelper.get_distance(from_cell, to_cell);
        if (distance <= 1) //to keep taking room 
            point = 1;

        int num_of_cells_to_be_switched = this.calc_cellcount_to_eat(to_cell, victim_cells);
        return point + num_of_cells_to_be_switched;
    }

    private int calc_cellcount_to_eat(short cell, List<short> victim_cells)
    {
        List<short> neighbor_cells = CHelper.find_neighbor_cells(cell, victim_cells, 1);
        return neighbor_cells.Count;
    }
}
