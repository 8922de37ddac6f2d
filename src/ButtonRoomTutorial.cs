/*
 * Tutorial version of the room button, with the same keyhole and purchase handling as ButtonRoom.
 * It always sets the girl's sprites on enable, shows the chibi only by its showChib flag, and
 * every press enters the room with no date or time checks.
 */
using UnityEngine;
using UnityEngine.UI;
using GameVanilla.Game.Common;
using UnityEngine.SceneManagement;
using Core;
using System;

public class ButtonRoomTutorial : MonoBehaviour {
    public Text TimeText;
    [SerializeField] private string roomName = string.Empty;
    [SerializeField] private Image[] girlsChibi;
    [SerializeField] private Sprite[] sprites;    
    [SerializeField] private GameObject[] miniGameIcons;
    [SerializeField] private GameObject keyhole;
    [SerializeField] private bool showChib;    
    public string productId = "unlock_";    
    private GameController gameController;
    private Configurator configurator;
    public float TimeIn;
    public float TimeOut = 24f;
    private Purchaser purchaser;    

    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        configurator = FindObjectOfType<Configurator>();        
    }

    private void OnEnable()
    {
        if (gameController.IsRoomLocked(roomName))
        {
            purchaser = FindObjectOfType<Purchaser>();
            // Only locked rooms subscribe, so OnDestroy unsubscribes only when purchaser was set.
            purchaser.OnPurchase -= OnPurchase;
            purchaser.OnPurchase += OnPurchase;
            bool isLocked = gameController.IsRoomLocked(roomName);
            keyhole.SetActive(isLocked && !PlayerPrefs.HasKey(productId + gameController.GirlName));
        }        

        SetSprite();
    }   

    private void OnDestroy()
    {
        if (purchaser != null)
        {
            purchaser.OnPurchase -= OnPurchase;
        }
    }

    public void SetSprite()
    {        
        float currentTime = System.DateTime.Now.Hour + (System.DateTime.Now.Minute / 60f) + (System.DateTime.Now.Second / 3600f);
        foreach (Image image in girlsChibi)
        {
            image.gameObject.SetActive(false);
        }
        
        // All chibis are hidden first, then only the current girl's is shown if showChib is set;
        // GirlName must parse as an integer index.
        girlsChibi[Convert.ToInt32(gameController.GirlName)].gameObject.SetActive(showChib);        

        GetComponent<Image>().sprite = sprites[Convert.ToInt32(gameController.GirlName)];
        miniGameIcons[Convert.ToInt32(gameController.GirlName)].SetActive(true);
    }

    public void OnPress()
    {        
        ShowRoom();
    }

    private void ShowRoom()
    {
        // Unlike ButtonRoom, this saves the hours and loads the room without recording the opened
        // room's numbers on GameController.
        PlayerPrefs.SetFloat("TimeIn", TimeIn);
        PlayerPrefs.SetFloat("TimeOut", TimeOut);
        gameController.LoadRoom(roomName);

        Visit visit = FindObjectOfType<Visit>();
        visit.StartTimer();

        Room room = FindObjectOfType<Room>();
        room.ShowRegime(false);
    }

    private void OnPurchase(string productName)
    {
        // Only the purchase of productId plus the current girl name hides the keyhole; other
        // products are ignored.
        if (productName == productId + gameController.GirlName)
            keyhole.SetActive(false);
    }
}
