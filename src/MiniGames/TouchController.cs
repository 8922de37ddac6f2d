/*
 * Turns a left-button press and release into a four-way swipe: the press records where it started,
 * the release measures the straight-line distance in screen pixels, and if it exceeds
 * dragMinLength within dragMaxTime of the press the dominant axis picks the direction handed to OnDrop.
 */
using System;
using UnityEngine;

namespace MiniGames
{
	public class TouchController : MonoBehaviour
	{
		private void Update()
		{
			this.CheckDrag();
		}
		
		private void CheckDrag()
		{
			if (Input.GetMouseButtonDown(0))
			{
				this.isDrag = true;
				this.startDragPosition = Input.mousePosition;
			}
			if (Input.GetMouseButtonUp(0))
			{
				// Only the endpoints count; the path between press and release is ignored.
				this.currentDragLength = Vector3.Distance(Input.mousePosition, this.startDragPosition);
				if (this.isDrag && this.currentDragLength > this.dragMinLength)
				{
					Vector3 dragVector = Input.mousePosition - this.startDragPosition;
					// Equal horizontal and vertical travel counts as vertical.
					if (Mathf.Abs(dragVector.x) > Mathf.Abs(dragVector.y))
					{
						// For example, a drag of (400, -100) pixels is mostly horizontal and
						// positive, so it reports right.
						if (dragVector.x > 0f)
						{
							this.dragResultVector = Vector3.right;
						}
						else
						{
							this.dragResultVector = Vector3.left;
						}
					}
					else if (dragVector.y > 0f)
					{
						this.dragResultVector = Vector3.up;
					}
					else
					{
						this.dragResultVector = Vector3.down;
					}
					Debug.LogWarning("dragType" + this.dragResultVector);
					this.OnDrop?.Invoke(this.dragResultVector);
				}
				// Reset on every release, whether or not a swipe fired.
				this.isDrag = false;
				this.currentDragLength = 0f;
				this.currentDragTime = 0f;
			}
			if (this.isDrag)
			{
				this.currentDragTime += Time.deltaTime;
				if (this.currentDragTime > this.dragMaxTime)
				{
					this.isDrag = false;
					this.currentDragLength = 0f;
					this.currentDragTime = 0f;
				}
			}
		}
		
		[Header("Настройки")]
		[Range(20f, 1000f)]
		[Tooltip("Минимальная длина свайпа (пикс.)")]
		[SerializeField]
		private float dragMinLength = 300f;
		
		[Tooltip("Максимальное время свайпа (сек.)")]
		[Range(0.05f, 5f)]
		[SerializeField]
		private float dragMaxTime = 0.3f;
		
		private float currentDragLength;
		private float currentDragTime;
		private bool isDrag;
		private Vector3 startDragPosition = Vector3.zero;
		private Vector3 dragResultVector = Vector3.zero;
		
        public event Action<Vector3> OnDrop;
	}
}
