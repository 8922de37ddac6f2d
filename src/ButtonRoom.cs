/*
 * Room button on the regime screen for the girl's visits and dates. On enable it shows a keyhole
 * for a locked room not yet unlocked by purchase. Once the tutorial is done it also sets the
 * girl's sprites. On the next frame it asks Tryst whether a date starts at its TimeIn. A press
 * starts the date scene, opens the date dialog when the button is lit, or enters the room and
 * starts the visit timer. TryLight and LightOff toggle the highlight marking a room as eligible
 * for a date.
 */
using UnityEngine;
using UnityEngine.UI;
using GameVanilla.Game.Common;
using UnityEngine.SceneManagement;
using Core;
using System;

public class ButtonRoom : MonoBehaviour {
    public Text TimeText;
    [SerializeField] private string roomName = string.Empty;
    [SerializeField] private Image[] girlsChibi;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private GameObject trystIcon;
    [SerializeField] private GameObject[] miniGameIcons;
    [SerializeField] private GameObject keyhole;
    [SerializeField] private GameObject selectedLight;
    public string productId = "unlock_";
    public int NumberInRegime;
    public int NumberInScroll;
    public int NumberZona;
    private GameController gameController;
    private Configurator configurator;
    /// <summary>
    /// TimeIn and TimeOut are hours of the day as fractions; a TimeOut of 24 ends the window at
    /// midnight.
    /// </summary>
    public float TimeIn;
    public float TimeOut = 24f;
    private Purchaser purchaser;
    private Tryst tryst;
    public bool IsTryst = false;

    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        configurator = FindObjectOfType<Configurator>();
        tryst = FindObjectOfType<Tryst>();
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
            // The keyhole stays hidden once PlayerPrefs holds productId plus the girl name, e.g.
            // "unlock_0" for girl "0".
            keyhole.SetActive(isLocked && !PlayerPrefs.HasKey(productId + gameController.GirlName));
        }       

        if (PlayerPrefs.HasKey("TutorialCompleted"))
            SetSprite();

        // A zero-delay Invoke defers CheckTryst to a later frame, after the other objects have
        // been enabled.
        Invoke("AfterOnEnable", 0f);
    }

    private void AfterOnEnable()
    {
        CheckTryst();
    }

    public void CheckTryst()
    {
        if (tryst.IsTryst(TimeIn))
        {
            tryst.SetTimeInticators(TimeText.text);
            trystIcon.SetActive(true);
            Debug.LogWarning("tryst.TrystState " + tryst.TrystState + "; butt: " + gameObject.name);
            IsTryst = true;
        }        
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
        // Local time as fractional hours, so 14:30:00 gives 14.5.
        float currentTime = System.DateTime.Now.Hour + (System.DateTime.Now.Minute / 60f) + (System.DateTime.Now.Second / 3600f);
        foreach (Image image in girlsChibi)
        {
            image.gameObject.SetActive(false);
        }

        // A bought visit shows the chibi in just one room: the one whose NumberInRegime matches
        // the stored VisitButtonNumber, at any hour.
        bool isVisitHasBought = gameController.IsVisitHasBought && PlayerPrefs.GetInt(gameController.GirlName + "VisitButtonNumber") == NumberInRegime;
        bool isRightTime = currentTime > TimeIn && currentTime < TimeOut;
        if (gameController.FolderName == roomName)
        {            
            // Without a bought visit, the chibi appears in the girl's current room when the time
            // lies strictly between TimeIn and TimeOut.
            if ((isRightTime && !gameController.IsVisitHasBought) || isVisitHasBought)
            {
                // GirlName must parse as an integer index into girlsChibi, sprites and
                // miniGameIcons; "1" picks the second entry.
                girlsChibi[Convert.ToInt32(gameController.GirlName)].gameObject.SetActive(true);
                gameController.ChibRoomInScroll = NumberInScroll;
            }
        }

        GetComponent<Image>().sprite = sprites[Convert.ToInt32(gameController.GirlName)];
        miniGameIcons[Convert.ToInt32(gameController.GirlName)].SetActive(true);
    }

    public void OnPress()
    {
        if (IsTryst)
        {            
            float currentTime = System.DateTime.Now.Hour + (System.DateTime.Now.Minute / 60f) + (System.DateTime.Now.Second / 3600f);
            // Inside the date window, scene build index 3 loads; outside it, only a log line is
            // written.
            if (currentTime > TimeIn && currentTime < TimeOut)
            {
                Debug.LogWarning("Стартуем свидание");
                SceneManager.LoadScene(3);
            }
            else
                Debug.LogWarning("Заходим в комнату свидания");
        }
        else
        {            
            // A lit button is a date candidate, so a press opens the date dialog with this room's
            // hours instead of entering the room.
            if (selectedLight.activeSelf)
            {                
                tryst.ShowSetTrustDialog(TimeIn, TimeOut);
                tryst.SetTimeInticators(TimeText.text);
            }
            else
            {
                // While Tryst is selecting a time, presses on unlit rooms are ignored.
                if (tryst.TrystState != TrystState.SelectTime)
                    ShowRoom();
            }
        }       
    }

    private void ShowRoom()
    {        
        // The hours go into PlayerPrefs before LoadRoom and the visit timer run.
        PlayerPrefs.SetFloat("TimeIn", TimeIn);
        PlayerPrefs.SetFloat("TimeOut", TimeOut);
        gameController.LoadRoom(roomName);
        gameController.OpenedRoomInRegime = NumberInRegime;
        gameController.OpenedRoomInScroll = NumberInScroll;
        gameController.OpenedRoomZonaNumber = NumberZona;

        Visit visit = FindObjectOfType<Visit>();
        visit.StartTimer();

        Room room = FindObjectOfType<Room>();
        room.ShowRegime(false);        
    }

    private void OnPurchase(string productName)
    {
        if (productName == productId + gameController.GirlName)
            keyhole.SetActive(false);
    }

    public bool TryLight()
    {
        float currentTime = System.DateTime.Now.Hour + (System.DateTime.Now.Minute / 60f) + (System.DateTime.Now.Second / 3600f);
        bool lockCheck = keyhole == null || !keyhole.activeSelf;
        // Lights only unlocked rooms whose window has not yet begun and is longer than
        // MinRoomTrystTime; a missing keyhole counts as unlocked. For example, 18 to 24 at 15:00
        // qualifies if the minimum is under 6.
        if (TimeIn > currentTime && lockCheck && (TimeOut - TimeIn) > configurator.MinRoomTrystTime)   
        {
            selectedLight.SetActive(true);
            return true;
        }            

        return false;        
    }

    public void LightOff()
    {
        selectedLight.SetActive(false);        
    }
}
