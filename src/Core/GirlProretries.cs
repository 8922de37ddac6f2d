/*
 * Serializable per-girl record with a name, a sprite and integer line settings, defaulting to 48
 * for the character line and 58 for the rest.
 */
using System;
using UnityEngine;

namespace Core
{
	[System.Serializable]
	public class GirlProretries
	{
		public string GirlName;
		public Sprite GirlSprite;
		public int CharactertLine = 48;
		public int MainInfotLine = 58;
		public int HeightLine = 58;
		public int WeightLine = 58;
		public int BustLine = 58;
		public int BodyLine = 58;
		public int HobbyLine = 58;
	}
}
