/*
 * Shop back button that returns to the room through PressExitFromShop only when FromRoom is set,
 * and otherwise does nothing.
 */
using UnityEngine;

public class ButtonBackFromShop : MonoBehaviour {

    [SerializeField] private Core.Room  room;
    public bool FromRoom = false;

    public void Press() {
        if (FromRoom) {
            room.PressExitFromShop();
        }
    }

    public void SetFromRoom(bool newValue) {
        FromRoom = newValue;
    }

}
