/*
 * UI cursor for placing a figure. Buttons choose the figure, step its anchor cell within 0 to 7
 * and rotate it. Each change moves the controls on screen and enables apply only when the table
 * accepts the placement. ApplyMove hands the movement to moveMade and starts over with no figure
 * at cell (2, 2).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolsaTor
{
	public class PlayerControls : MonoBehaviour
	{
		public List<Transform> figureSkinsCW0;
		public List<Transform> figureSkinsCW90;
		public List<Transform> figureSkinsCW180;
		public List<Transform> figureSkinsCW270;
		public GameObject controlsHolder;
		public Action<Movement> moveMade;
		public RectTransform border;
		public PentaminoTable table;
		public Button applyButton;

		RectTransform rectTransform;
		Movement movement;

		private void Awake()
		{
			rectTransform = controlsHolder.GetComponent<RectTransform>();

			movement = new Movement();

			movement.position = new Vector2Int(2, 2);
			// Figure 0 means no figure is selected, and it hides the controls.
			SelectFigure(0);

			UpdateDesktopPosition();
		}

		public void SelectFigure(int figure)
		{
			if (figure == 0) DisableControls();
			else EnableControls();
			movement.figure = figure;
			ShowSelectedFigure();
			UpdateDesktopPosition();
		}

		public void MoveLeft()
		{
			movement.position.x = Mathf.Clamp(movement.position.x - 1, 0, 7);
			UpdateDesktopPosition();
		}

		public void MoveUp()
		{
			movement.position.y = Mathf.Clamp(movement.position.y - 1, 0, 7);
			UpdateDesktopPosition();
		}

		public void MoveRight()
		{
			movement.position.x = Mathf.Clamp(movement.position.x + 1, 0, 7);
			UpdateDesktopPosition();
		}

		public void MoveDown()
		{
			movement.position.y = Mathf.Clamp(movement.position.y + 1, 0, 7);
			UpdateDesktopPosition();
		}

		public void Rotate()
		{
			// Treats the enum value as degrees, so CW270 plus 90 wraps to 360 % 360 = 0.
			movement.rotation = (RotationAngle)(((int)movement.rotation + 90) % 360);
			UpdateDesktopPosition();
			ShowSelectedFigure();
		}

		public void ApplyMove()
		{
			if (!table.IsMovementPossible(movement)) return;

			// A fresh movement replaces the one handed over, so later edits don't reach it, and
			// the rotation returns to its default.
			moveMade?.Invoke(movement); movement = new Movement(){ position = new Vector2Int(2, 2)};
			SelectFigure(0);
		}

		public void EnableControls()
		{
			controlsHolder.SetActive(true);
		}

		public void DisableControls()
		{
			controlsHolder.SetActive(false);
		}

		void UpdateDesktopPosition()
		{
			var positionX = movement.position.x;
			var positionY = movement.position.y;

			var cells = 8;
			var borderSize = 1157f;

			// Each cell is 1157 / 8 = 144.625 units wide. y is negated because rows grow downward,
			// so cell (2, 2) sits at (289.25, -289.25).
			rectTransform.anchoredPosition = new Vector3(positionX * borderSize / cells, -positionY * borderSize / cells, 0);

			if (table != null) applyButton.interactable = table.IsMovementPossible(movement);
		}

		void ShowSelectedFigure()
		{
			for (int i = 0; i < figureSkinsCW0.Count; i++)
			{
				var figure = movement.figure;
				var rotation = movement.rotation;
				figureSkinsCW0[i].gameObject.SetActive(i == figure - 1 && rotation == RotationAngle.CW0);
				figureSkinsCW90[i].gameObject.SetActive(i == figure - 1 && rotation == RotationAngle.CW90);
				figureSkinsCW180[i].gameObject.SetActive(i == figure - 1 && rotation == RotationAngle.CW180);
				figureSkinsCW270[i].gameObject.SetActive(i == figure - 1 && rotation == RotationAngle.CW270);
			}

			// With no figure selected, every skin is hidden and table is never touched.
			if (movement.figure == 0) return;

			var shape = FigureShape.GetShape(movement.figure, movement.rotation);

			int x = 0, y = 0;
			for (int i = 0; i < shape.Count; i++)
			{
				x = Mathf.Max(shape[i].x, x);
				y = Mathf.Max(shape[i].y, y);
			}

			// Largest shape offsets of (2, 1) give a border of 144 × 4 by 144 × 3, that is 576 by
			// 432.
			border.sizeDelta = new Vector2(144 * (x + 2), 144 * (y + 2));
			applyButton.interactable = table.IsMovementPossible(movement);
		}
	}
}
