/*
 * Defines twelve five-cell figures as lists of cell offsets, with x across and y down the board,
 * and serves each in four rotations. The first request for a figure builds its base list and
 * derives CW90, CW180 and CW270 from it by repeated RotateClockwise. All four go into a static
 * cache that later requests read from. GetShape picks the builder by number, and any number other
 * than 1–11 gets figure 12. The lists returned are the cached instances themselves, so a caller
 * that modifies one changes that figure for all later callers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolsaTor
{
    public class FigureShape
    {
        // Общий словарь фигур и их вариантов поворота
        static Dictionary<int, Dictionary<RotationAngle, List<Vector2Int>>> shapes
            = new Dictionary<int, Dictionary<RotationAngle, List<Vector2Int>>>();

        // Фигура по её номеру и повороту
        public static List<Vector2Int> GetShape(int figure, RotationAngle angle)
        {
            // Numbers 0, negative or above 12 all fall through to Shape12.
            if (figure == 1)
                return Shape1(angle);
            else if (figure == 2)
                return Shape2(angle);
            else if (figure == 3)
                return Shape3(angle);
            else if (figure == 4)
                return Shape4(angle);
            else if (figure == 5)
                return Shape5(angle);
            else if (figure == 6)
                return Shape6(angle);
            else if (figure == 7)
                return Shape7(angle);
            else if (figure == 8)
                return Shape8(angle);
            else if (figure == 9)
                return Shape9(angle);
            else if (figure == 10)
                return Shape10(angle);
            else if (figure == 11)
                return Shape11(angle);

            return Shape12(angle);
        }



        // Ротация списка векторов
        public static List<Vector2Int> RotateClockwise(List<Vector2Int> points)
        {
            // Each cell (x, y) becomes (-y, x), which with y pointing down turns right into down,
            // a clockwise turn. Every result is then shifted so that no coordinate is negative.
            // For example, the straight figure (0,0)…(0,4) becomes (0,0), (-1,0)…(-4,0), then
            // shifts by 4 to (4,0)…(0,0), a horizontal bar.
            List<Vector2Int> resultVectors = new List<Vector2Int>();

            // Считаем минимумы
            int xMin = 0;
            // The minimums start at 0, so a shift happens only when some coordinate went negative.
            // A result already non-negative is left as it is.
            int yMin = 0;

            // Заполняем через формулы преобразования (0,+1) в (-1,0), (+1,0) в (0,+1)
            for (int i = 0; i < points.Count; i++)
            {
                resultVectors.Add(new Vector2Int(-points[i].y, points[i].x));

                // Обновляем минимумы
                if (resultVectors[i].x < xMin)
                    xMin = resultVectors[i].x;
                if (resultVectors[i].y < yMin)
                    yMin = resultVectors[i].y;
            }

            // Сдвиг, чтобы f_x, f_y были неотрицательными
            for (int i = 0; i < resultVectors.Count; i++)
            {
                resultVectors[i] = new Vector2Int(
                    resultVectors[i].x - xMin,
                    resultVectors[i].y - yMin
                    );
            }

            return resultVectors;
        }




        // Объявление вариантов поворота 1-12
        public static List<Vector2Int> Shape1(RotationAngle angle)
        {
            // Every ShapeN follows this pattern: on the first call it builds the CW0 cells and
            // fills all four rotations, and on later calls it reads the cache. The cells are
            // ordered by x, then y.
            int figure = 1;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 1));
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(2, 1));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape2(RotationAngle angle)
        {
            // Spans 3 × 3 cells at CW0, with a full column at x = 1.
            int figure = 2;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(1, 2));
                shape.Add(new Vector2Int(2, 2));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape3(RotationAngle angle)
        {
            int figure = 3;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 0));
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(1, 2));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape4(RotationAngle angle)
        {
            // Spans 2 cells across by 4 down at CW0, so its CW90 form is 4 across by 2 down.
            int figure = 4;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 0));
                shape.Add(new Vector2Int(0, 1));
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(0, 3));
                shape.Add(new Vector2Int(1, 2));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape5(RotationAngle angle)
        {
            int figure = 5;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 0));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(1, 2));
                shape.Add(new Vector2Int(1, 3));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape6(RotationAngle angle)
        {
            // Straight line, 1 across by 5 down at CW0. Its CW90 and CW270 forms are both
            // horizontal, and CW180 has the same cells as CW0.
            int figure = 6;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 0));
                shape.Add(new Vector2Int(0, 1));
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(0, 3));
                shape.Add(new Vector2Int(0, 4));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape7(RotationAngle angle)
        {
            int figure = 7;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(1, 2));
                shape.Add(new Vector2Int(2, 0));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape8(RotationAngle angle)
        {
            int figure = 8;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(0, 3));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(1, 2));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape9(RotationAngle angle)
        {
            int figure = 9;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(1, 2));
                shape.Add(new Vector2Int(2, 0));
                shape.Add(new Vector2Int(2, 1));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape10(RotationAngle angle)
        {
            // Plus shape. Rotating maps it onto the same five cells, for example (0,1) → (-1,0) →
            // shifted to (1,0), so all four cache entries hold the same set of cells.
            int figure = 10;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 1));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(1, 2));
                shape.Add(new Vector2Int(2, 1));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape11(RotationAngle angle)
        {
            // Spans 3 across by 2 down at CW0.
            int figure = 11;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 0));
                shape.Add(new Vector2Int(1, 0));
                shape.Add(new Vector2Int(1, 1));
                shape.Add(new Vector2Int(2, 0));
                shape.Add(new Vector2Int(2, 1));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        public static List<Vector2Int> Shape12(RotationAngle angle)
        {
            // Also the figure returned for any unmatched number in GetShape.
            int figure = 12;

            if (!shapes.ContainsKey(figure))
            {
                List<Vector2Int> shape = new List<Vector2Int>();
                shape.Add(new Vector2Int(0, 2));
                shape.Add(new Vector2Int(1, 2));
                shape.Add(new Vector2Int(2, 0));
                shape.Add(new Vector2Int(2, 1));
                shape.Add(new Vector2Int(2, 2));
                FillDictionary(figure, shape);
            }

            return shapes[figure][angle];
        }

        // Общая функция инициализации словаря для фигур
        private static void FillDictionary(
            int figure,
            List<Vector2Int> initialShape
        )
        {
            // Any earlier entry for this figure is replaced. CW0 stores the caller's list itself,
            // and each later rotation is built from the previous one.
            shapes[figure] = new Dictionary<RotationAngle, List<Vector2Int>>();
            shapes[figure][RotationAngle.CW0] = initialShape;
            shapes[figure][RotationAngle.CW90] = RotateClockwise(shapes[figure][RotationAngle.CW0]);
            shapes[figure][RotationAngle.CW180] = RotateClockwise(shapes[figure][RotationAngle.CW90]);
            shapes[figure][RotationAngle.CW270] = RotateClockwise(shapes[figure][RotationAngle.CW180]);
        }

    }
}
