using UnityEngine;

namespace Core {
    // Reads a text table from Resources: one line a row, columns split by ';'
    // (column 0 the background flags such as "1,2", columns 1 to 3 the Rus, Eng and Chi texts).
    public class LoaderCsv : MonoBehaviour {
        protected string[][] rows = new string[0][];

        public int LinesCount {
            get { return rows.Length; }
        }

        public void UpdateCsv(string name) {
            TextAsset table = Resources.Load<TextAsset>(name);
            if (table == null) {
                Debug.LogError("Error: no table " + name);
                rows = new string[0][];
                return;
            }
            string[] lines = table.text.Replace("\r", string.Empty).Trim('\n').Split('\n');
            rows = new string[lines.Length][];
            for (int i = 0; i < lines.Length; i++) {
                rows[i] = lines[i].Split(';');
            }
        }

        // Lines count from 1.
        public string Cell(int column, int line) {
            if (line < 1 || line > rows.Length || column >= rows[line - 1].Length) {
                return string.Empty;
            }
            return rows[line - 1][column];
        }
    }
}
