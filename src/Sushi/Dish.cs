using UnityEngine;

namespace Sushi
{
	// One dish of the pair-matching board: its skin is the sushi it hides, the cover is shut while closed.
	public class Dish : MonoBehaviour
	{
		public SpriteRenderer skinRenderer;
		public Sprite[] skins;
		public GameObject cover;

		public int SkinIndex { get; private set; }
		public bool IsOpened { get; private set; }

		public void SetSkin(int index)
		{
			SkinIndex = index;
			skinRenderer.sprite = skins[index];
		}

		// 0 keeps the dish open; more shows it that long and closes it again.
		public void Open(float seconds)
		{
			CancelInvoke("CloseNow");
			IsOpened = true;
			cover.SetActive(false);
			if (seconds > 0) Close(seconds);
		}

		public void Close(float delay)
		{
			Invoke("CloseNow", delay);
		}

		private void CloseNow()
		{
			IsOpened = false;
			cover.SetActive(true);
		}
	}
}
