/*
 * Serializable tutorial step: arrow transform, mood amount, and an Active flag defaulting to true.
 */
namespace Core
{
	using UnityEngine;

	[System.Serializable]
	public class TutorialStep
	{
		public Transform ArrowPosition;
		public int AddMood;
		public bool Active = true;
	}
}
