/*
 * Drives an animated opponent's hand on a four-column tic-tac-toe board by moving an IK target.
 * Step glides the target from where it is to the chosen cell's marker. When that glide ends, it
 * spawns the circle prefab and pins the target beside the circle's trail while the circle draws.
 * One second later ReturnIKcontroller glides the target to a random rest point and clears the draw
 * flag. Separately, SetEmotions keeps rescheduling itself to fire random smile or angry triggers.
 */
using UnityEngine;

namespace TicTacToe
{
	public class TicTacToeGirl : MonoBehaviour
    {
		[SerializeField] private Transform ikController;
		[SerializeField] private GameObject circlePrefab;
		[SerializeField] private Transform[] tapPositions;
        [SerializeField] private Transform[] iKPositions;
        [SerializeField] private float iKspeed = 1.5f;

        private float betweenFromStartToEnd;
		private Vector3 startICPosition = Vector3.zero;
		private Vector3 endICPosition = Vector3.zero;

		private bool isICMove = false;
        private bool isICDrawCircle = false;
        private bool isTaped = false;
		private Transform circle;

        private void Start()
		{
			Invoke("SetEmotions", Random.Range(7, 18));
		}

		private void Update()
		{
			if (isICDrawCircle && circle != null)
			{
				// While a circle draws, the target follows the trail object each frame at a fixed
				// offset, and the glide code below is skipped.
				ikController.position = endICPosition + circle.transform.position + Vector3.right * 40f;
				return;
			}

			if (isICMove)
			{
				// Progress runs from 0 to 1 at iKspeed per second, so at the default 1.5 a glide
				// takes about 0.67 s.
				betweenFromStartToEnd += Time.deltaTime * iKspeed;
				if (betweenFromStartToEnd > 1f)
				{
					betweenFromStartToEnd = 1f;
					isICMove = false;
                    // Only a glide started by Step ends in a circle; ReturnIKcontroller sets
                    // isTaped first, so the glide back spawns nothing.
                    if (!isTaped)
					{
						isICDrawCircle = true;
						GameObject circleObject = Instantiate(circlePrefab, Vector3.zero, Quaternion.identity);
						circle = circleObject.GetComponentInChildren<TrailRenderer>().transform;
						Invoke("ReturnIKcontroller", 1f);
					}
				}
				ikController.position = Vector3.Lerp(startICPosition, endICPosition, betweenFromStartToEnd);
			}
		}

		public void Tap() { GetComponent<Animator>().SetTrigger("touch_trigger 0"); }
		public void Glance() { GetComponent<Animator>().SetTrigger("glance_trigger"); }
		public void Blush() { GetComponent<Animator>().SetTrigger("blush_trigger"); }
		public void Angry() { GetComponent<Animator>().SetTrigger("angry_trigger"); }
		public void Blink() { GetComponent<Animator>().SetTrigger("blink_trigger"); }
		public void Smile() { GetComponent<Animator>().SetTrigger("smile_trigger"); }

		public void Step(int y, int x)
		{
            isTaped = false;
            isICDrawCircle = false;
            // Cells are stored row by row, four per row, so y=1, x=2 picks tapPositions[6].
            MoveIKcontroller(tapPositions[y * 4 + x].position);
			GetComponent<Animator>().SetBool("draw", true);
		}

		private void MoveIKcontroller(Vector3 pos)
		{
			isICMove = true;
			betweenFromStartToEnd = 0f;
			startICPosition = ikController.position;
			endICPosition = pos;
		}

		private void ReturnIKcontroller()
		{
			isTaped = true;
            isICDrawCircle = false;
            MoveIKcontroller(iKPositions[Random.Range(0, iKPositions.Length)].position);
            GetComponent<Animator>().SetBool("draw", false);
		}

		private void SetEmotions()
        {
			// Values below 0.5 smile and values above 0.5 frown; the next call comes after 5 to 13
			// whole seconds, because the int Random.Range excludes its maximum.
			float v = Random.value;
			if (v < 0.5f)
				Smile();
			if(v > 0.5f)
				Angry();
			Invoke("SetEmotions", Random.Range(5, 14));
		}
    }
}
