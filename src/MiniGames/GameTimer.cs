/*
 * Counts down and shows whole seconds: StartTimer sets the time and starts it, Update subtracts
 * frame time, and on passing zero it clamps to 0, raises OnTimeOut once and stops.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames
{
	public class GameTimer : MonoBehaviour
	{
		[SerializeField]
		private Text thisText;
		private float myTime = 50f;
		
        public event Action OnTimeOut;
		
		public float MyTime
		{
			get
			{
				return this.myTime;
			}
			
			set
			{
				this.myTime = value;
				// Rounds to whole seconds and pads to two digits: 7.4 shows "07".
				string text = value.ToString("f0");
				if (text.Length == 1)
				{
					text = "0" + text;
				}
				this.thisText.text = text;
			}
		}
		
		public void StartTimer(float t)
		{
			this.MyTime = t;
			this.IsWork = true;
		}
		
		private void Update()
		{
			if (this.IsWork)
			{
				this.MyTime -= Time.deltaTime;
				if (this.MyTime < 0f)
				{
					this.MyTime = 0f;
					this.OnTimeOut?.Invoke();
					this.IsWork = false;
				}
			}
		}
		
        public bool IsWork;
	}
}
