/*
 * The disc board, indexed [x, y]. A move is legal on an empty cell that brackets at least one line of
 * the other colour; MakeMove flips every bracketed line. The counts feed SmartAI's weights: frontier
 * discs touch an empty cell, safe discs can no longer be flipped.
 */
using System.Collections.Generic;

namespace Reversi
{
    public class Board
    {
        // The eight step directions, and the four lines through a cell (each with its reverse).
        static readonly int[,] directions = { { 1, 0 }, { 1, 1 }, { 0, 1 }, { -1, 1 }, { -1, 0 }, { -1, -1 }, { 0, -1 }, { 1, -1 } };

        private int size;
        /// <summary>
        /// Stored as [x, y]. A new array starts with every cell at ChipType's default value, and
        /// the constructor then places four discs.
        /// </summary>
        private ChipType[,] cells;

        public Board(int size)
        {
            this.size = size;
            cells = new ChipType[size, size];
            // The centre square: for size 8, c is 4, so white sits on (3,3) and (4,4) and black on
            // (4,3) and (3,4).
            int c = size / 2;
            cells[c - 1, c - 1] = ChipType.WHITE;
            cells[c, c] = ChipType.WHITE;
            cells[c, c - 1] = ChipType.BLACK;
            cells[c - 1, c] = ChipType.BLACK;
        }

        public ChipType this[int x, int y]
        {
            get { return cells[x, y]; }
        }

        public int WhiteCount { get { return Count(ChipType.WHITE); } }
        public int BlackCount { get { return Count(ChipType.BLACK); } }
        public int WhiteFrontierCount { get { return FrontierCount(ChipType.WHITE); } }
        public int BlackFrontierCount { get { return FrontierCount(ChipType.BLACK); } }
        public int WhiteSafeCount { get { return SafeCount(ChipType.WHITE); } }
        public int BlackSafeCount { get { return SafeCount(ChipType.BLACK); } }

        /// <summary>
        /// Negates the stored number, so it gives the other colour only when WHITE and BLACK are
        /// stored as opposite numbers.
        /// </summary>
        public static ChipType OppositeChip(ChipType chip)
        {
            return (ChipType)(-(int)chip);
        }

        /// <summary>
        /// The new board first sets up the starting discs, then the copied array replaces them.
        /// Enum values are copied, so moves on the clone leave this board unchanged.
        /// </summary>
        public Board Clone()
        {
            Board board = new Board(size);
            board.cells = (ChipType[,])cells.Clone();
            return board;
        }

        /// <summary>
        /// Scans row by row, y outer and x inner, so moves come out in that order.
        /// </summary>
        public List<Point> GetPossibleMoves(ChipType colour)
        {
            var moves = new List<Point>();
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                    if (IsMovePossible(colour, x, y))
                        moves.Add(new Point(x, y));
            return moves;
        }

        /// <summary>
        /// The move is not checked: on a cell that brackets nothing, only the disc is placed.
        /// Placing the disc first doesn't change the counts, because Bracketed starts one step out.
        /// </summary>
        public void MakeMove(ChipType colour, int x, int y)
        {
            cells[x, y] = colour;
            for (int d = 0; d < 8; d++)
            {
                int flips = Bracketed(colour, new DirectedPoint(x, y, directions[d, 0], directions[d, 1]));
                // A fresh walker from the placed disc recolours exactly the counted discs and
                // stops before the closing disc of colour.
                var walker = new DirectedPoint(x, y, directions[d, 0], directions[d, 1]);
                for (int i = 0; i < flips; i++)
                {
                    walker.MovePointForward();
                    cells[walker.originX, walker.originY] = colour;
                }
            }
        }

        bool IsMovePossible(ChipType colour, int x, int y)
        {
            // An occupied cell is never a move, whatever it would bracket.
            if (cells[x, y] != ChipType.NONE)
                return false;
            for (int d = 0; d < 8; d++)
                if (Bracketed(colour, new DirectedPoint(x, y, directions[d, 0], directions[d, 1])) > 0)
                    return true;
            return false;
        }

        // How many discs of the other colour lie between the origin and the next disc of colour.
        int Bracketed(ChipType colour, DirectedPoint walker)
        {
            ChipType opposite = OppositeChip(colour);
            int count = 0;
            // The first step leaves the origin, which isn't counted. Example: going +x from (2,3),
            // with (3,3) and (4,3) of the other colour and (5,3) of colour, the result is 2. If
            // the run ends at the edge or an empty cell, the result is 0.
            walker.MovePointForward();
            while (Inside(walker.originX, walker.originY) && cells[walker.originX, walker.originY] == opposite)
            {
                count++;
                walker.MovePointForward();
            }
            if (Inside(walker.originX, walker.originY) && cells[walker.originX, walker.originY] == colour)
                return count;
            return 0;
        }

        bool Inside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < size && y < size;
        }

        int Count(ChipType colour)
        {
            int count = 0;
            foreach (ChipType cell in cells)
                if (cell == colour)
                    count++;
            return count;
        }

        /// <summary>
        /// Counts discs, not empty cells. A disc with an empty cell among its eight neighbours
        /// counts once, because the break stops further checks.
        /// </summary>
        int FrontierCount(ChipType colour)
        {
            int count = 0;
            for (int x = 0; x < size; x++)
                for (int y = 0; y < size; y++)
                {
                    if (cells[x, y] != colour)
                        continue;
                    for (int d = 0; d < 8; d++)
                    {
                        int nx = x + directions[d, 0];
                        int ny = y + directions[d, 1];
                        if (Inside(nx, ny) && cells[nx, ny] == ChipType.NONE)
                        {
                            count++;
                            break;
                        }
                    }
                }
            return count;
        }

        // A disc is safe when, along each of its four lines, the line is full or one neighbour is
        // the edge or a safe disc of its colour; repeated until no more discs become safe.
        int SafeCount(ChipType colour)
        {
            // Directions d and d + 4 are opposite, so d from 0 to 3 covers the four lines. A
            // corner disc has an off-board neighbour on every line, so it becomes safe in the
            // first pass. A disc of the same colour beside it can become safe once the corner is
            // marked.
            bool[,] safe = new bool[size, size];
            int count = 0;
            bool changed = true;
            // A disc marked earlier in a pass helps later discs in the same pass, but a disc
            // scanned before its neighbour needs another pass. Passes repeat until one marks
            // nothing, which happens within one pass per disc plus a last.
            while (changed)
            {
                changed = false;
                for (int x = 0; x < size; x++)
                    for (int y = 0; y < size; y++)
                    {
                        if (safe[x, y] || cells[x, y] != colour)
                            continue;
                        bool stable = true;
                        for (int d = 0; d < 4 && stable; d++)
                            stable = SafeAlong(safe, x, y, d) || SafeAlong(safe, x, y, d + 4) || LineFull(x, y, d);
                        if (stable)
                        {
                            safe[x, y] = true;
                            count++;
                            changed = true;
                        }
                    }
            }
            return count;
        }

        bool SafeAlong(bool[,] safe, int x, int y, int d)
        {
            int nx = x + directions[d, 0];
            int ny = y + directions[d, 1];
            // A neighbour off the board, or a marked disc of the same colour, holds the line on
            // that side.
            return !Inside(nx, ny) || (safe[nx, ny] && cells[nx, ny] == cells[x, y]);
        }

        bool LineFull(int x, int y, int d)
        {
            // Side 0 walks direction d and side 4 walks its opposite, each to the edge. An empty
            // cell on either side means the line isn't full.
            for (int side = 0; side < 8; side += 4)
            {
                var walker = new DirectedPoint(x, y, directions[d + side, 0], directions[d + side, 1]);
                walker.MovePointForward();
                while (Inside(walker.originX, walker.originY))
                {
                    if (cells[walker.originX, walker.originY] == ChipType.NONE)
                        return false;
                    walker.MovePointForward();
                }
            }
            return true;
        }
    }
}
