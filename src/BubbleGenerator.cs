/*
 * Runs a bubble-popping round in which the player must click bubbles in the order set by the
 * linked PanelCombination. CreateBubble keeps spawning falling bubbles on a timed Invoke chain,
 * and each spawn speeds up the next bubble's fall. Every bubble that reaches this object's trigger
 * costs a life, and running out of lives ends the game. PianoBubble reports each click through
 * BaloonShooted, which advances or resets the combination step. Finishing the combination calls
 * LevelComplete, which awards love, clears the field and shows the start UI again for the next
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleGenerator : MonoBehaviour
{
	public GameObject[] Bubbles;
	[SerializeField]
	private GameObject startUi;
	[SerializeField]
	private GameObject gameUi;
	[SerializeField]
	private GameObject gameOverUi;
	[SerializeField]
	private Text scoreText;
	[SerializeField]
	private GameObject[] livesObjs;

	[SerializeField]
	private PanelCombination panelCombination;
	[SerializeField]
	private Text levelIndicator;
	[SerializeField]
	private Text loveIndicatorStart;
	[SerializeField]
	private Text loveIndicatorGame;
	[SerializeField]
	float intervalMin = 0.5f;
	[SerializeField]
	float intervalMax = 1.5f;

	[SerializeField]
	private AudioSource thisAudioSource;
	[SerializeField]
	private AudioClip addInCombination;
	[SerializeField]
	private AudioClip crashCombination;

	/// <summary>
	/// Starts at livesObjs.Length, so each life is shown by one UI object. It drops to -1 on the
	/// hit that ends the game.
	/// </summary>
	private int lives;
	[HideInInspector]
	public bool IsGameFinished;
	[SerializeField]
	private int currentCombinationStep = 0;
	private int addLove;

	private int score;
	public int Score
	{
		get { return score; }
		set
		{
			score = value;
			scoreText.text = score.ToString();
		}
	}

	public int Level = 1;

	private float gravity = 10f;

	// Use this for initialization
	void Start ()
	{
		lives = livesObjs.Length;
		levelIndicator.text = Level.ToString();
		addLove = ControllerSaveLove.GetLove ();
		loveIndicatorGame.text = addLove.ToString();
	}

	private void CreateBubble()
	{
        if (!IsGameFinished)
        {
			// Only the first Level + 2 prefabs are used, capped at the array length. At Level 1
			// that is indices 0 to 2, and the x position is an integer from -550 to 549.
			GameObject bubbleObj = Instantiate(Bubbles[Random.Range(0, Mathf.Min(Level + 2, Bubbles.Length))], new Vector3(Random.Range(-550, 550), 1200, 0f), Quaternion.identity);
			bubbleObj.GetComponent<PianoBubble>().BubbleGenerator = this;
			bubbleObj.GetComponent<Rigidbody2D>().gravityScale = gravity;
			Invoke ("CreateBubble", Random.Range(intervalMin, intervalMax));
			// Gravity grows by 0.2 for each bubble and is never reset, so 10 bubbles in, the next
			// one falls at 12. The growth also carries over into later levels.
			gravity += 0.2f;
        }

	}

	/// <summary>
	/// Any collider entering the trigger is taken as a missed bubble. With 3 lives the hits hide
	/// the icons at index 2, then 1, then 0, and the fourth hit shows game over.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		GetComponent<AudioSource> ().Pause ();
		lives--;
		if (lives >=0) {
			livesObjs[lives].SetActive(false);
		} else {
			ShowUI (gameOverUi);
			IsGameFinished = true;
		}
	}
	/// <summary>
	/// Resumes the AudioSource that is paused when a life is lost.
	/// </summary>
	void Next()
	{
		GetComponent<AudioSource> ().Play ();
	}
	private void ShowUI(GameObject ui)
	{
		startUi.SetActive(false);
		gameUi.SetActive (false);
		gameOverUi.SetActive (false);

		ui.SetActive(true);
	}

	/// <summary>
	/// Returns true only when the id matches the expected step. A correct hit also gives back one
	/// life while lives are below 3.
	/// </summary>
	public bool BaloonShooted(int id)
	{
		bool result = false;
		if (id == panelCombination.Combination [currentCombinationStep])
		{
			result = true;
			currentCombinationStep ++;
			if (lives < 3) {
				livesObjs [lives].SetActive (true);
				lives++;
			}
			thisAudioSource.clip = addInCombination;
			thisAudioSource.Play ();
			if (currentCombinationStep == panelCombination.Combination.Count) {
				LevelComplete();
			}
		} else {
			currentCombinationStep = 0;
			thisAudioSource.clip = crashCombination;
			thisAudioSource.Play ();
			// After a wrong bubble the step resets, but if that same bubble matches the first
			// element it counts as step 1. For example, with combination [2,0,1] at step 2,
			// clicking 2 resets the step and then sets it to 1.
			if (id == panelCombination.Combination [currentCombinationStep])
			{
				currentCombinationStep ++;
			}
		}
		panelCombination.ShowKeys (currentCombinationStep);
		return result;
	}
	void LevelComplete()
	{
		addLove += Level;

		ControllerSaveLove.SaveLove(addLove);
        loveIndicatorStart.transform.parent.gameObject.SetActive(true);

        loveIndicatorStart.text = "+" + Level.ToString();
        loveIndicatorGame.text = "+" + Level.ToString();
        loveIndicatorGame.text = addLove.ToString();

        Level++;
        levelIndicator.text = Level.ToString();


        // The search also finds the demo bubbles from PanelCombination, so they are removed before
        // GenerateCombination spawns new ones.
        PianoBubble[] PianoBubbles = FindObjectsOfType<PianoBubble>();
        foreach(PianoBubble pbubble in PianoBubbles)
        {
            Destroy(pbubble.gameObject);
        }

		// Stops the pending spawn chain. ButtonStartPress restarts it.
		CancelInvoke ("CreateBubble");
		panelCombination.GenerateCombination ();
		ShowUI (startUi);
		currentCombinationStep = 0;
	}
	public void ButtonStartPress()
	{
		CreateBubble ();
		ShowUI (gameUi);
	}
}
