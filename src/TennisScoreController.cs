/*
 * Keeps both sides' points, writes each new value to its text and shows the goal text whenever
 * either score is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TennisScoreController : MonoBehaviour
{
    [SerializeField]
    private Text boyScoreText;
    [SerializeField]
    private Text girlScoreText;

    [SerializeField]
    private Text goalText;

    private int boyScore;
    private int girlScore;

    public int BoyScore
    {
        get { return boyScore; }
        set 
        { 
            boyScore = value;
            boyScoreText.text = boyScore.ToString();
            goalText.gameObject.SetActive(true);
        }
    }

    public int GirlScore
    {
        get { return girlScore; }
        set
        {
            girlScore = value;
            girlScoreText.text = girlScore.ToString();
            goalText.gameObject.SetActive(true);
        }
    }

    public int GetAddMood
    {
        // Positive when the boy leads, for example 6 - 4 = 2.
        get { return BoyScore - GirlScore; }
    }
}
