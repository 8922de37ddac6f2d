/*
 * Runs one dating-scene exchange. Start picks the girl's phrase table for the greeting, success or
 * fail type, then after half a second it either shows and voices a random line or loads a random
 * question. A voiced question schedules ShowAnswers after the clip's length, so the answer buttons
 * appear once she stops talking. PressAnswer shows and voices one of two replies to the chosen
 * answer and reveals the success or fail exit button from that reply's flag, and PressExitQA then
 * advances or repeats the level. GirlSay picks its sound folder from phrase and qaIndex, so
 * qaIndex must be set before a question line is voiced.
 */
using Core;
using GameVanilla.Game.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Reply : MonoBehaviour
{
    /// <summary>
    /// True shows a single greeting or outcome line; false runs the question flow. GirlSay also
    /// reads it to choose between the Hallo/Success/Fail folders and the QA folders.
    /// </summary>
    [SerializeField]
    private bool phrase = true;
    [SerializeField]
    private TrystPhraseType trystPhraseType;

    [SerializeField]
    private GirlWords girlWordsLocalization;
    [SerializeField]
    private Text girlWords;
    [SerializeField]
    private GameObject questionAndAnswers;
    [SerializeField]
    private QuestionAndAnswersCsv questionAndAnswersCsv;
    [SerializeField]
    private int qaCount = 9;
    [SerializeField]
    private Text[] answerButtonsText;
    [SerializeField]
    private RectTransform answersContent;
    [SerializeField]
    private GameObject buttonExitQASuccess;
    [SerializeField]
    private GameObject buttonExitQAFail;

    private GameController gameController;
    private LoadBundle loadBundle;

    /// <summary>
    /// Length of the last clip that loaded, used as the delay before answers appear; a failed load
    /// leaves the previous value, or zero.
    /// </summary>
    private float currentPhraseLength;
    private int qaIndex;

    private void Awake()
    {
    }

    private void Start()
    {
        gameController = FindObjectOfType<GameController>();
        loadBundle = FindObjectOfType<LoadBundle>();
        loadBundle.PressSelectRoom("Tryst");

        //выбор соответствующих репликов согласно типа тренировки
        if (trystPhraseType == TrystPhraseType.Hello)
        {
            girlWordsLocalization.UpdateCsv(gameController.GirlName + "TrystHallo");
        }
        if (trystPhraseType == TrystPhraseType.Success)
        {
            girlWordsLocalization.UpdateCsv(gameController.GirlName + "TrystSuccess");
        }
        if (trystPhraseType == TrystPhraseType.Fail)
        {
            girlWordsLocalization.UpdateCsv(gameController.GirlName + "TrystFail");
        }

        //после старта показываем реплику или задаем вопрос
        if (phrase)
        {
            Invoke("SetReply", 0.5f);
        }
        else
        {
            Invoke("ShowQuestion", 0.5f);
        }
    }

    private void SetReply() //перед началом сценки
    {
        // The int overload of Random.Range excludes its maximum, so with LinesCount 5 the line is
        // 1 to 4; the same number picks the sound file, pairing line n with clip LangPrefix+n.
        int num = UnityEngine.Random.Range(1, girlWordsLocalization.LinesCount);
        Debug.LogWarning("Tryst Read from line: " + num);
        string replica = girlWordsLocalization.GetWords(num);

        GirlSay(num);//озвучиваем реплику из соответствующего файла
        girlWords.text = replica;
    }

    private void GirlSay(int _num)
    {
        string path = string.Empty;
        string dir = "QA";

        //определяем папку
        if (phrase)
        {
            if (trystPhraseType == TrystPhraseType.Hello)
            {
                dir = "Hallo";
            }
            if (trystPhraseType == TrystPhraseType.Fail)
            {
                dir = "Fail";
            }
            if (trystPhraseType == TrystPhraseType.Success)
            {
                dir = "Success";
            }
        }
        else
        {
            dir = "QA" + qaIndex.ToString();
        }
        path = gameController.GirlName + "/Tryst/Sounds/" + dir + "/" + gameController.LangPrefix + _num.ToString();

        AudioClip clip = loadBundle.GetGirlsPhrase(path, false);
        if (clip == null)
        {
            Debug.LogError("Load sound failed: " + path);
            return;
        }
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();

        currentPhraseLength = clip.length;
    }

    private void ShowQuestion()
    {
        girlWords.gameObject.SetActive(true);
        questionAndAnswers.SetActive(false);
        
        // The max is exclusive, hence the +1: with qaCount 9 this yields 1 to 9.
        qaIndex = UnityEngine.Random.Range(1, (qaCount+1));
        Debug.LogWarning("ShowQuestion " + qaIndex);
        questionAndAnswersCsv.LoadThisCsv("Tryst", qaIndex);

        girlWords.text = questionAndAnswersCsv.GetWords(1);
        if (questionAndAnswersCsv.GetWords(2) != "0")
        {
            int num = 10;
            try
            {
                num = System.Convert.ToInt32(questionAndAnswersCsv.GetWords(2));
                Debug.LogWarning("GirlSay " + num);
                GirlSay(num);
            }
            catch (System.OverflowException)
            {
                Debug.LogWarning("ERROR: is outside the range of the Int32 type.");
            }
            catch (System.FormatException)
            {
                Debug.LogWarning("ERROR:  The {0} value '{1}' is not in a recognizable format.");
            }
        }
        // If parsing fails, or the question is unvoiced ("0"), no clip plays, and the delay falls
        // back to whatever currentPhraseLength already held.
        Invoke("ShowAnswers", currentPhraseLength);
    }
    private void ShowAnswers()
    {
        girlWords.gameObject.SetActive(false);
        questionAndAnswers.SetActive(true);

        // Each answer uses a five-line block starting at i*5+3: the answer text, reply A, its
        // flag, reply B, its flag; an answer appears only when the table has more than i*5+6
        // lines.
        for (int i = 0; i < 4; i++)
        {
            //до 4 вариантов ответов
            bool isAvailable = (questionAndAnswersCsv.LinesCount > ((i * 5) + 6));
            answerButtonsText[i].gameObject.SetActive(isAvailable);
            if (isAvailable)
            {
                //выводим кнопку с ответом на экран
                string answerNum = (i + 1).ToString() + ". ";
                answerButtonsText[i].text = answerNum + questionAndAnswersCsv.GetWords((i * 5) + 3);
                // Runs for every visible answer, so the last one sets the height: three answers
                // give 600.
                answersContent.sizeDelta = new Vector2(0f, (200f + (i * 200f)));
            }
        }
    }
    public void PressAnswer(int answer)
    {
        girlWords.gameObject.SetActive(true);
        questionAndAnswers.SetActive(false);

        //есть 2 варианта ответа
        int variant = UnityEngine.Random.value > 0.5f ? 0 : 2;
        int ansNum = 3 + (answer * 5) + 1 + variant;
        girlWords.text = questionAndAnswersCsv.GetWords(ansNum);

        GirlSay(ansNum);

        // The flag line must hold an integer; any value above zero counts as success.
        int result = System.Convert.ToInt32(questionAndAnswersCsv.GetWords(ansNum + 1));
        if (result > 0)
        {//если правильный ответ
            buttonExitQASuccess.SetActive(true);
        }
        else
        {
            buttonExitQAFail.SetActive(true);
        }

    }
    public void PressExitQA(bool _success)
    {
        //закрываем вопросы и ответы - перезапускаем сценку
        Debug.LogWarning("PressExitQA()");
        questionAndAnswersCsv.ResetCsv();
        //деактивируем кнопку
        buttonExitQASuccess.SetActive(false);

        //возвращаем на главный экран
        GameStarter gameStarter = FindObjectOfType<GameStarter>();
        if (_success)
        {
            gameStarter.AddLevel();
            //если ответ успешный - переходим на следующий уровень
        }
        else
        {
            gameStarter.RepeatLevel();
            //если неуспешный - остаемся на этом же уровне
        }
        
    }
}

public enum TrystPhraseType
{
    Hello,
    Success,
    Fail
}
