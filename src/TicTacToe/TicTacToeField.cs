/*
 * Plays 4x4 tic-tac-toe, with the player's Tic against an AI's Tac on ToeFields[y].PlaceLine[x].
 * Step draws the player's mark, checks every row, column and both diagonals for four Tics, and
 * schedules StepAI unless the game ended. StepAI reuses the same checks with isAiStep set: a line
 * with three of one mark and a free cell stores that cell in x and y and clears randomPlace.
 * Otherwise the AI picks a random free cell. Delayed Invoke calls draw the finish line and then
 * the win, lose or draw screen, each adjusting saved love.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TicTacToe
{
	[System.Serializable]
	public class ToeField
	{
		/// <summary>
		/// One row of the board; the index into PlaceLine is the column x.
		/// </summary>
		public Place[] PlaceLine = new Place[4];
	}

	public class TicTacToeField : MonoBehaviour
	{
		[SerializeField]
		private GameObject ticPrefab;
		[SerializeField]
		private GameObject tacPrefab;

		[SerializeField]
		private GameObject finishLineHorPrefab;
		[SerializeField]
		private GameObject finishLineVerPrefab;
		[SerializeField]
		private GameObject finishLineDiagDownPrefab;
		[SerializeField]
		private GameObject finishLineDiagUpPrefab;
		[SerializeField]
		private GameObject winUI;
		[SerializeField]
		private GameObject loseUI;
		[SerializeField]
		private GameObject bothUI;

		[SerializeField]
		private int addLoveForWin = 3;
		[SerializeField]
		private Text addLoveIndicatorWin;
		[SerializeField]
		private Text addLoveIndicatorBoth;

		[SerializeField]
		private ToeField[] ToeFields = new ToeField[4];
		[HideInInspector]
		public bool IsGameOver;
		private float winPos;
		/// <summary>
		/// Place clears this after each player click and sets it again stepTime seconds later.
		/// </summary>
		[HideInInspector]
		public bool CanStep = true;

		private int x;
		private int y;
		private bool isAiStep;
		private bool randomPlace = true;
		/// <summary>
		/// Counts AI moves. The player moves first, so after the eighth AI move all 16 cells are
		/// filled.
		/// </summary>
		private int numStep;

		[SerializeField]
		private TicTacToeGirl ticTacToeGirl;

		private int xPosMemory;
		private int yPosMemory;

		public void Step(Place place)
		{
			isAiStep = false;
			Instantiate(ticPrefab, place.transform.position, Quaternion.identity);

			for (int i = 0; i < 4; i++)
			{
				CheckLine(i);
			}

			for (int i = 0; i < 4; i++)
			{
				CheckColumn(i);
			}

			CheckDownDiagonal();
			CheckUpDiagonal();
			randomPlace = true;

			if (!IsGameOver)
			{
				if (ticTacToeGirl != null)
				{
					// 0.6 s plus DrawCircle's 0.5 s puts the AI circle on screen after 1.1 s, the
					// same as the direct path.
					Invoke("StepAI", 0.6f);
				}
				else
				{
					Invoke("StepAI", 1.1f);
				}
			}
		}

		private void StepAI()
		{
			isAiStep = true;
			randomPlace = true;

			// Each check runs only while randomPlace is still true. So the first line found, in
			// the order rows, columns, down diagonal, up diagonal, decides the move, whether it
			// blocks three Tics or completes three Tacs.
			for (int i = 0; i < 4; i++)
			{
				if (randomPlace)
				{
					CheckLine(i);
				}
			}

			for (int i = 0; i < 4; i++)
			{
				if (randomPlace)
				{
					CheckColumn(i);
				}
			}

			if (randomPlace)
			{
				CheckDownDiagonal();
			}

			if (randomPlace)
			{
				CheckUpDiagonal();
			}

			var freePlace = false;

			if (randomPlace)
			{
				// The loop always finds a cell. When StepAI runs, the player has made k moves and
				// the AI k - 1, so at most 15 of the 16 cells are taken.
				while (!freePlace)
				{
					x = Random.Range(0, 4);
					y = Random.Range(0, 4);

					if (ToeFields[y].PlaceLine[x].State == State.Free)
					{
						Debug.LogWarning("Random step");
						MakeStep(x, y);
						freePlace = true;
					}
				}
			}
			else
			{
				Debug.LogWarning("Fill 3 step");
				MakeStep(x, y);
			}

			numStep++;

			// On a full board the free-cell branches cannot fire, so only a four-Tic line can
			// still end the game. Otherwise the draw screen follows 1.3 s later.
			if (numStep == 8)
			{
				for (int i = 0; i < 4; i++)
				{
					CheckLine(i);
				}

				for (int i = 0; i < 4; i++)
				{
					CheckColumn(i);
				}

				CheckDownDiagonal();
				CheckUpDiagonal();
				if (!IsGameOver)
				{
					Invoke("ShowBothUI", 1.3f);
				}
			}
		}

		private void MakeStep(int xPos, int yPos)
		{
			// Stored so that DrawCircle, which runs 0.5 s later, knows where to place the circle.
			xPosMemory = xPos;
			yPosMemory = yPos;

			ToeFields[y].PlaceLine[x].State = State.Tac;

			if (ticTacToeGirl != null)
			{
				// Passes the row first, then the column.
				ticTacToeGirl.Step(yPos, xPos);
				Invoke("DrawCircle", 0.5f);
			}
			else
			{
				Instantiate(tacPrefab, ToeFields[yPosMemory].PlaceLine[xPosMemory].transform.position, Quaternion.identity);
			}
		}

		private void DrawCircle()
		{
			Instantiate(tacPrefab, ToeFields[yPosMemory].PlaceLine[xPosMemory].transform.position, Quaternion.identity);
		}

		/// <summary>
		/// Counts the marks in one row. freePlace ends as the last free index, which is the only
		/// free cell when three are marked.
		/// </summary>
		private void CheckLine(int line)
		{
			var tics = 0;
			var tacs = 0;
			var freePlace = -1;
			var index = 0;

			foreach (var place in ToeFields[line].PlaceLine)
			{
				if (place.State == State.Tic)
				{
					tics++;
				}

				if (place.State == State.Tac)
				{
					tacs++;
				}

				if (place.State == State.Free)
				{
					freePlace = index;
				}

				index++;
			}

			// During StepAI only: three Tics plus a free cell makes the AI block it. Three Tacs
			// makes the AI fill it, so the finish line and lose screen are scheduled before
			// MakeStep places that final Tac.
			if (tics == 3 && freePlace != -1 && isAiStep)
			{
				this.x = freePlace;
				this.y = line;
				randomPlace = false;
			}

			if (tacs == 3 && freePlace != -1 && isAiStep)
			{
				this.x = freePlace;
				this.y = line;
				randomPlace = false;

				winPos = ToeFields[line].PlaceLine[0].transform.position.y;
				Invoke("WinHorizontal", 1.3f);
				IsGameOver = true;
				Invoke("ShowLoseUI", 2);
			}

			// Checked on both turns. Calling CancelInvoke first means a move that completes two
			// lines at once, such as a row and a column, shows the win screen and adds love only
			// once.
			if (tics == 4)
			{
				winPos = ToeFields[line].PlaceLine[0].transform.position.y;
				Invoke("WinHorizontal", 1.3f);
				IsGameOver = true;
				CancelInvoke("ShowWinUI");
				Invoke("ShowWinUI", 2);
			}
		}

		/// <summary>
		/// Works like CheckLine but down column x, so freePlace here is a row index.
		/// </summary>
		private void CheckColumn(int column)
		{
			var tics = 0;
			var tacs = 0;
			var freePlace = -1;
			var index = 0;

			for (int i = 0; i < 4; i++)
			{
				if (ToeFields[i].PlaceLine[column].State == State.Tic)
				{
					tics++;
				}

				if (ToeFields[i].PlaceLine[column].State == State.Tac)
				{
					tacs++;
				}

				if (ToeFields[i].PlaceLine[column].State == State.Free)
				{
					freePlace = index;
				}

				index++;
			}

			if (tics == 3 && freePlace != -1 && isAiStep)
			{
				this.x = column;
				this.y = freePlace;
				randomPlace = false;
			}

			if (tacs == 3 && freePlace != -1 && isAiStep)
			{
				this.x = column;
				this.y = freePlace;
				randomPlace = false;

				winPos = ToeFields[0].PlaceLine[column].transform.position.x;
				Invoke("WinVertical", 1.3f);
				IsGameOver = true;
				Invoke("ShowLoseUI", 2);
			}

			if (tics == 4)
			{
				winPos = ToeFields[0].PlaceLine[column].transform.position.x;
				Invoke("WinVertical", 1.3f);
				IsGameOver = true;
				CancelInvoke("ShowWinUI");
				Invoke("ShowWinUI", 2);
			}
		}

		/// <summary>
		/// Walks the cells where x equals y, from top-left to bottom-right.
		/// </summary>
		private void CheckDownDiagonal()
		{
			var tics = 0;
			var tacs = 0;
			var freePlace = -1;
			var index = 0;

			for (int i = 0; i < 4; i++)
			{
				if (ToeFields[i].PlaceLine[i].State == State.Tic)
				{
					tics++;
				}

				if (ToeFields[i].PlaceLine[i].State == State.Tac)
				{
					tacs++;
				}

				if (ToeFields[i].PlaceLine[i].State == State.Free)
				{
					freePlace = index;
				}

				index++;
			}

			if (tics == 3 && freePlace != -1 && isAiStep)
			{
				this.x = freePlace;
				this.y = freePlace;
				randomPlace = false;
			}

			if (tacs == 3 && freePlace != -1 && isAiStep)
			{
				this.x = freePlace;
				this.y = freePlace;
				randomPlace = false;

				Invoke("WinDiagonalDown", 1.3f);
				IsGameOver = true;
				Invoke("ShowLoseUI", 2);
			}

			if (tics == 4)
			{
				Invoke("WinDiagonalDown", 1.3f);
				IsGameOver = true;
				CancelInvoke("ShowWinUI");
				Invoke("ShowWinUI", 2);
			}
		}

		private void CheckUpDiagonal()
		{
			var tics = 0;
			var tacs = 0;
			var freePlace = -1;
			var index = 0;

			for (int i = 0; i < 4; i++)
			{
				if (ToeFields[i].PlaceLine[3 - i].State == State.Tic)
				{
					tics++;
				}

				if (ToeFields[i].PlaceLine[3 - i].State == State.Tac)
				{
					tacs++;
				}

				if (ToeFields[i].PlaceLine[3 - i].State == State.Free)
				{
					freePlace = index;
				}

				index++;
			}

			if (tics == 3 && freePlace != -1 && isAiStep)
			{
				// The free cell on this diagonal sits at column 3 - row, for example row 1 gives x
				// = 2.
				this.x = 3 - freePlace;
				this.y = freePlace;
				randomPlace = false;
			}

			if (tacs == 3 && freePlace != -1 && isAiStep)
			{
				this.x = 3 - freePlace;
				this.y = freePlace;
				randomPlace = false;

				Invoke("WinDiagonalUp", 1.3f);
				IsGameOver = true;
				Invoke("ShowLoseUI", 2);
			}

			if (tics == 4)
			{
				Invoke("WinDiagonalUp", 1.3f);
				IsGameOver = true;
				CancelInvoke("ShowWinUI");
				Invoke("ShowWinUI", 2);
			}
		}

		private void WinHorizontal()
		{
			// winPos holds the completed row's y; the line is centred on the field's own x.
			var finishLinePosition = new Vector3(transform.position.x, winPos, 0);
			Instantiate(finishLineHorPrefab, finishLinePosition, Quaternion.identity);
		}

		private void WinVertical()
		{
			var finishLinePosition = new Vector3(winPos, transform.position.y, 0);
			Instantiate(finishLineVerPrefab, finishLinePosition, Quaternion.identity);
		}

		private void WinDiagonalDown()
		{
			Instantiate(finishLineDiagDownPrefab, transform.position, Quaternion.identity);
		}

		private void WinDiagonalUp()
		{
			Instantiate(finishLineDiagUpPrefab, transform.position, Quaternion.identity);
		}

		private void ShowWinUI()
		{
			winUI.SetActive(true);

            var love = ControllerSaveLove.GetLove();

            // Adds addLoveForWin, 3 by default, and shows the new total.
            love += addLoveForWin;

            ControllerSaveLove.SaveLove(love);

            addLoveIndicatorWin.text = love.ToString();

            if (ticTacToeGirl != null)
			{
				ticTacToeGirl.Blink();
				Debug.LogWarning("TicTacToeGirl - win");
			}

			Debug.LogWarning("TicTacToeOld - win");
		}

		private void ShowLoseUI()
		{
			loseUI.SetActive(true);
			if (ticTacToeGirl != null)
			{
				ticTacToeGirl.Blink();
				Debug.LogWarning("TicTacToeGirl - lose");
			}
			else
			{
				Debug.LogWarning("TicTacToeOld - lose");
			}
		}

        private void ShowBothUI()
        {
            bothUI.SetActive(true);

            var love = ControllerSaveLove.GetLove();

            // A draw adds 1 love.
            love ++;

            ControllerSaveLove.SaveLove(love);

            addLoveIndicatorBoth.text = love.ToString();

            if (ticTacToeGirl != null)
            {
                ticTacToeGirl.Blink();
                Debug.LogWarning("TicTacToeGirl - both");
            }
			else
            {
                Debug.LogWarning("TicTacToeOld - both");
            }
        }

        /// <summary>
        /// Destroys every object that carries TextureScale and frees every Place. numStep goes back
        /// to 0 so the draw check fires after eight AI moves of the new game.
        /// </summary>
        public void Restart()
		{
			var textureScale = FindObjectsOfType<TextureScale>();

			foreach (var item in textureScale)
			{
				Destroy(item.gameObject);
			}

			var places = FindObjectsOfType<Place>();

			foreach (var item in places)
			{
				item.State = State.Free;
			}

			IsGameOver = false;
			randomPlace = true;
			numStep = 0;
		}
	}
}
