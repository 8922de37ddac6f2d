using UnityEngine;

namespace Core {
    // A question set: line 1 the question, line 2 its voice number ("0": no question), then five lines an answer:
    // the answer, a reply and its mood change, another reply and its mood change.
    public class QuestionAndAnswersCsv : LoaderCsv {
        [SerializeField] private int questionsCount = 1;

        // A random question set for her current room.
        public void LoadNewCsv() {
            LoadThisCsv(PlayerPrefs.GetString("SelectedRoom"), Random.Range(1, questionsCount + 1));
        }

        public void LoadThisCsv(string set, int index) {
            UpdateCsv(FindObjectOfType<GameController>().GirlName + set + "QA" + index);
        }

        public string GetWords(int line) {
            GameController gameController = FindObjectOfType<GameController>();
            return string.Format(Cell(gameController.CurrentLanguage, line), gameController.UserName);
        }

        public void ResetCsv() {
            rows = new string[0][];
        }
    }
}
