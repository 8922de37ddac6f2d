/*
 * A clickable cell. Clicking a free cell while the field allows a move marks it Tic, hands it to
 * the field and blocks clicks for stepTime seconds.
 */
using UnityEngine;

namespace TicTacToe
{
	public class Place : MonoBehaviour
	{
		[SerializeField]
		private TicTacToeField field;

		[SerializeField]
		private float stepTime = 2.2f;

		private bool isStep;

		public State State;

		private void OnMouseDown()
		{
			if (!isStep && State == State.Free && field.CanStep && !field.IsGameOver)
			{
				State = State.Tic;
				field.Step(this);
				field.CanStep = false;

				Invoke("EndStep", stepTime);
			}
		}

		private void EndStep()
		{
			field.CanStep = true;
		}
	}
}
