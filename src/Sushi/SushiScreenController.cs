/*
 * Runs the pair-matching board: StartLevel builds two dishes per skin from the chosen Difficulty,
 * shuffles them across the placeholders and shows them for a timeout, after which Update turns
 * clicks into pair checks. lastOpenedDish holds the first pick of a pair, and a wrong second pick
 * spends one penalty. Results leave only through the win and lose actions, and a round begins only
 * when NextLevel or RestartLevel is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Sushi
{
	public class SushiScreenController : MonoBehaviour
	{
		public float RoundStartTime { get; private set; }
		public float ShowDishesTimeout { get; private set; }
		public int AvailablePenalties { get; private set; }

		public Action lose;
		public Action win;

		public GameObject dishPrefab;
		public List<Transform> placeholders;
		public List<Difficulty> difficulties;

		private List<Dish> dishes = new List<Dish>();
		private Dish lastOpenedDish;
		private int currentLevel;
			
		private void Update()
		{
			// Clicks are ignored while the dishes are still on show: a round started at 10 s with
			// a 3 s timeout accepts input only from 13 s; and once lose has fired.
			if (RoundStartTime + ShowDishesTimeout > Time.time || AvailablePenalties < 0) return;

			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					Dish newDish = hit.collider.GetComponent<Dish>();
					if(newDish == null || newDish.IsOpened) return;

					// A different skin counts as a mistake, and both picks are dropped so the next
					// click starts a new pair.
					if(lastOpenedDish != null && lastOpenedDish.SkinIndex != newDish.SkinIndex)
					{
						newDish.Open(1f);
						lastOpenedDish.Close(1f);
						lastOpenedDish = null;

						AvailablePenalties -= 1;
						// Lose fires only once the count goes below zero, so an allowance of 2
						// permits two mistakes and the third one loses.
						if(lose != null && AvailablePenalties < 0) lose();

					}
					else if(lastOpenedDish != null && lastOpenedDish.SkinIndex == newDish.SkinIndex)
					{
						newDish.Open(0);
						lastOpenedDish = null;

						if(IsAllDishesOpened()) if(win != null) win();
					}
					else
					{
						newDish.Open(0);
						lastOpenedDish = newDish;
					}
				}
			}
		}

		public void NextLevel()
		{
			// Past the last difficulty the level stays on the hardest one.
			currentLevel = Mathf.Clamp(currentLevel + 1, 0, difficulties.Count - 1);
			StartLevel(currentLevel);
		}

		public void RestartLevel()
		{
			StartLevel(currentLevel);
		}

		public int GetRewardAmount()
		{
			return difficulties[currentLevel].reward;
		}

		private void Shuffle<T>(List<T> list)
		{
			int n = list.Count;
			while (n > 1)
			{
				n--;
				int k = UnityEngine.Random.Range(0, n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}

		private void StartLevel(int level)
		{
			ClearLevel();

			RoundStartTime = Time.time;
			ShowDishesTimeout = difficulties[level].showTimeout;
			AvailablePenalties = difficulties[level].availablePenalties;

			// Capped at 18 dishes (nine pairs), so placeholders needs at least that many entries.
			int dishCount = Mathf.Clamp(difficulties[level].dishes * 2, 0, 18);

			for (int i = 0; i < dishCount; i++)
			{
				GameObject newDish = Instantiate(dishPrefab, placeholders[i], false);
				Dish dish = newDish.GetComponent<Dish>();
				// Integer division gives each skin to two consecutive dishes: i = 0 and 1 get skin
				// 0, and 2 and 3 get skin 1.
				dish.SetSkin(Mathf.FloorToInt(i / 2));
				dish.Open(ShowDishesTimeout);
				dishes.Add(dish);
			}
			
			Shuffle(dishes);
			Shuffle(dishes);
			// The count is always even, so dishes[i+1] exists; swapping parents between shuffled
			// neighbours moves each dish to a random placeholder.
			for (int i = 0; i < dishes.Count; i += 2)
			{
				Transform parent = dishes[i].transform.parent;
				dishes[i].transform.parent = dishes[i+1].transform.parent;
				dishes[i+1].transform.parent = parent;
		
				MakePositionRandom(dishes[i]);
				MakePositionRandom(dishes[i+1]);
			}


		}
		
		private void ClearLevel()
		{
			for (int i = 0; i < dishes.Count; i++)
			{
				Destroy(dishes[i].gameObject);
			}
			dishes.Clear();
		}

		private void MakePositionRandom(Dish dish)
		{
			// Offsets fall between -0.1 and 0.1 local units and the tilt between -5 and 5 degrees.
			float rx = UnityEngine.Random.value * 0.2f - 0.1f;
			float ry = UnityEngine.Random.value * 0.2f - 0.1f;
			dish.transform.localPosition = new Vector3(rx, ry);
			dish.transform.localRotation = Quaternion.Euler(0,0,UnityEngine.Random.value * 10 - 5);
		}

		private bool IsAllDishesOpened()
		{
			for (int i = 0; i < dishes.Count; i++)
			{
				if (!dishes[i].IsOpened) return false;
			}
			return true;
		}
	}
}
