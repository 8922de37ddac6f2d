/*
 * Maps a press inside this UI panel to a pusher position on the table, at a fixed height of 0.059.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PusherUIController : MonoBehaviour
{
    public Transform targetController;
    public Rect positionRect;

    public void ControlZone_Press(BaseEventData bed)
    {
        PointerEventData ptrEvData = (PointerEventData)bed;

        Vector2 clickPos;

        RectTransform rt = GetComponent<RectTransform>();

        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, ptrEvData.position, ptrEvData.pressEventCamera, out clickPos))
        {
            return;
        }

        // Local coordinates are measured from the pivot. With a centered pivot the fractions run
        // from -0.5 to 0.5, and the 1.2 factor stretches that to ±0.6.
        Vector2 touchIndent = new Vector2(clickPos.x / rt.rect.width * 1.2f, clickPos.y / rt.rect.height * 1.2f);

        float posX = positionRect.x + positionRect.width * touchIndent.x;
        // positionRect x and y are the center in world x and z. Example: width 6 and a press at
        // the panel's edge gives an offset of 3.6, which is clamped to 3.
        posX = Mathf.Clamp(posX, -positionRect.width / 2 + positionRect.x, positionRect.width / 2 + positionRect.x);

        float posZ = positionRect.y + positionRect.height * touchIndent.y;
        posZ = Mathf.Clamp(posZ, -positionRect.height / 2 + positionRect.y, positionRect.height / 2 + positionRect.y);

        targetController.position = new Vector3(posX, 0.059f, posZ);
    }
}
