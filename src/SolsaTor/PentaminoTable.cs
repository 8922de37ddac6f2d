/*
 * An 8 by 8 board for placing figures numbered 1 to 12. Each cell holds the id of the figure
 * covering it, or 0 when empty, and usedFigures allows each figure only one placement. humanTurn
 * flips after every move. FigureShape.GetShape supplies each shape as cell offsets that are added
 * to the movement's position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolsaTor
{
	public class PentaminoTable
	{
		public int[,] cells;
		public List<int> usedFigures;
		public bool humanTurn = true;

		int tableSize = 8;

		public PentaminoTable()
		{
			cells = new int[tableSize, tableSize];
			usedFigures = new List<int>();
		}

		public List<Movement> GetPossibleMovements()
		{
			var movements = new List<Movement>();
			// Tries each unused figure at all 64 anchor cells in four rotations, up to 12 × 64 × 4
			// = 3072 checks.
			for (int f = 1; f < 13; f++)
			{
				if (usedFigures.Contains(f)) continue;

				for (int px = 0; px < tableSize; px++)
				{
					for (int py = 0; py < tableSize; py++)
					{
						var movement = new Movement(f, px, py, RotationAngle.CW0);
						if (IsMovementPossible(movement)) movements.Add(movement);
						movement = new Movement(f, px, py, RotationAngle.CW90);
						if (IsMovementPossible(movement)) movements.Add(movement);
						movement = new Movement(f, px, py, RotationAngle.CW180);
						if (IsMovementPossible(movement)) movements.Add(movement);
						movement = new Movement(f, px, py, RotationAngle.CW270);
						if (IsMovementPossible(movement)) movements.Add(movement);
					}
				}
			}

			return movements;
		}

		/// <summary>
		/// Writes without checking, so callers must pass a movement that IsMovementPossible
		/// accepted, or a write can go out of range.
		/// </summary>
		public void MakeMove(Movement movement)
		{
			var shape = FigureShape.GetShape(movement.figure, movement.rotation);

			usedFigures.Add(movement.figure);

			for (int i = 0; i < shape.Count; i++)
			{
				var offset = shape[i];
				offset.x += movement.position.x;
				offset.y += movement.position.y;
				cells[offset.x, offset.y] = movement.figure;
			}

			PrintTable();

			humanTurn = !humanTurn;
		}

		public bool IsMovementPossible(Movement movement)
		{
			var shape = FigureShape.GetShape(movement.figure, movement.rotation);

			for (int i = 0; i < shape.Count; i++)
			{
				var offset = shape[i];
				offset.x += movement.position.x;
				offset.y += movement.position.y;

				if (offset.x < 0 || offset.x >= tableSize || offset.y < 0 || offset.y >= tableSize) return false;
				if (cells[offset.x, offset.y] != 0) return false;
			}

			return true;
		}

		public void PrintTable()
		{
			var str = string.Empty;

			for (int y = 0; y < tableSize; y++)
			{
				for (int x = 0; x < tableSize; x++)
				{
					// Prints rows by y, each id as two digits, e.g. 07.
					str += cells[x, y].ToString("00") + " ";
				}

				str += "\n";
			}

			Debug.Log(str);
		}
	}
}
