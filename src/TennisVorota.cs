/*
 * Acts as a goal trigger. When a ball in play enters, the opposite side scores and the ball is
 * stopped. A new rally is set up two seconds later unless a side has reached 6. IsBoy marks the
 * boy's goal, so a ball entering it scores for the girl.
 */
using UnityEngine;
using UnityEngine.UI;

public class TennisVorota : MonoBehaviour
{
	[SerializeField]
	private TennisScoreController tennisScoreController;
	[SerializeField]
	private Transform opponentBallPosition;
	[SerializeField]
	private GameObject goalText;
	[SerializeField]
	private GameObject loseUI;
	[SerializeField]
	private GameObject winUI;

    [SerializeField]
    private int addLoveForWin = 10;
    [SerializeField]
    private Text addLoveIndicator;

    public int Score;
	public bool IsBoy;
	private bool gameFinished;

	private void OnTriggerEnter2D(Collider2D other)
	{
		var tennisBall = other.GetComponent<TennisBall>();

		if (tennisBall != null && tennisBall.IsGame)
		{
			if (IsBoy)
			{
				tennisScoreController.GirlScore += 1;

				if (tennisScoreController.GirlScore == 6)
				{
					loseUI.SetActive(true);
					gameFinished = true;
				}
			}
			else
			{
				tennisScoreController.BoyScore += 1;

				if (tennisScoreController.BoyScore == 6)
				{
					Win();
					gameFinished = true;
				}
			}

			// Clearing IsGame stops the same ball from scoring again while it stays inside the
			// trigger.
			tennisBall.IsGame = false;
			tennisBall.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

			if (!gameFinished)
			{
				Invoke("GameAgain", 2);
			}
		}
	}

    private void Win()
    {
        winUI.SetActive(true);

        var love = ControllerSaveLove.GetLove();

        love += addLoveForWin;

        ControllerSaveLove.SaveLove(love);

        // Shows the new saved total, not the amount added.
        addLoveIndicator.text = love.ToString();
    }

    private void GameAgain()
	{
		var tennisBall = FindObjectOfType<TennisBall>();
		FindObjectOfType<TennisPlayer>().Return();
		tennisBall.BeforeStart = true;
		tennisBall.transform.position = opponentBallPosition.position;
		goalText.SetActive(false);
		FindObjectOfType<TennisPlayerAI>().Restart();
	}
}
