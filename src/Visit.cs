/*
 * Shows a countdown to the girl's next scheduled hour for the opened room and sells an early visit
 * for coins or diamonds. StartTimer picks the countdown from the current regime's hour and the end
 * time from RegimeScroll, and Update ticks and formats it. PressTimer and PressBuy set the price
 * and charge it. Buy stores the visit expiry and room in PlayerPrefs and raises OnBuy, which
 * Tutorial uses to reach its last step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Visit : MonoBehaviour
{
    [SerializeField]
    private GameObject window;
    [SerializeField]
    private GameObject windowBuy;
    [SerializeField]
    private GameObject windowNoMoney;

    [SerializeField]
    private Text timerText;
    [SerializeField]
    private Text priceIndicator;
    [SerializeField]
    private GameObject priceIconDiamond;
    [SerializeField]
    private GameObject priceIconCoins;

    [SerializeField]
    private Purchaser purchaser;
    [SerializeField]
    private Core.Room room;

    private Core.GameController gameController;

    [SerializeField] RegimeScroll regimeScroll;

    private PriceType priceType;

    /// <summary>
    /// Seconds left on the countdown.
    /// </summary>
    private float time;
    private float timeOut;
    private int price;
    private bool isCounting = false;

    public event Action OnBuy;

    void Awake() // Room.Start may show the room (and this timer) before this Start
    {
        gameController = FindObjectOfType<Core.GameController>();
    }

    public void PressTimer ()
    {
        windowBuy.SetActive(!windowBuy.activeSelf);

        if (windowBuy.activeSelf)
        {
            SetPrice();
        }
    }

    /// <summary>
    /// Exactly one branch matches, because priceType holds a single value set by SetPrice.
    /// </summary>
    public void PressBuy ()
    {
        if (priceType == PriceType.Diamond)
        {
            if (purchaser.Diamond >= price)
            {
                purchaser.Diamond -= price;
                Buy();
            }
            else
            {
                purchaser.ShowWindowNoMoney();
            }
        }

        if (priceType == PriceType.Coin)
        {
            if (purchaser.Gold >= price)
            {
                purchaser.Gold -= price;
                Buy();
            }
            else
            {
                purchaser.ShowWindowNoMoney();
            }
        }
    }

    private void Buy ()
    {
        windowBuy.SetActive(false);
        window.SetActive (false);
        
        // The regime gap in hours becomes seconds, e.g. TimeIn 18 and TimeOut 20.5 give 9000.
        // Before tutorial completion a fixed hour is used.
        int numberTime = (int)((PlayerPrefs.GetFloat("TimeOut") - PlayerPrefs.GetFloat("TimeIn")) * 3600);                

        if (!PlayerPrefs.HasKey("TutorialCompleted"))
        {
            numberTime = 3600;
        }

        string key = gameController.GirlName + "VisitTimeOut";
        // Expiry is saved as Unix seconds plus the visit length, truncated to int.
        TimeSpan t = DateTime.UtcNow - new DateTime (1970, 1, 1);                
        PlayerPrefs.SetInt (key, (int)t.TotalSeconds + numberTime);                
        PlayerPrefs.SetInt (gameController.GirlName + "VisitButtonNumber", gameController.OpenedRoomInRegime);
        PlayerPrefs.SetString(gameController.GirlName + "VisitRoom", PlayerPrefs.GetString("SelectedRoom"));

        PlayerPrefs.DeleteKey (gameController.GirlName + "Ban");

        if(OnBuy != null)
        {
            OnBuy();
        }
    }
    
    public void StartTimer ()
    {
        // -1 means no room is open, so the timer shows "--:--" without counting.
        if (gameController.OpenedRoomInRegime == -1)
        {
            window.SetActive (true);
            timerText.text = "--:--";
            isCounting = false;
        }
        else
        {
            int girlIndex = System.Convert.ToInt32(gameController.GirlName);
            float timeGirl = gameController.regimes[gameController.CurrentRegime].regimes[girlIndex].girlsRegimes[gameController.OpenedRoomInRegime].Hour;
            float timeOut = regimeScroll.FindTimeOut(timeGirl);
            this.timeOut = timeOut;
            
            window.SetActive (true);
            windowBuy.SetActive(false);

            // Local time in fractional hours, e.g. 14:30:00 gives 14.5.
            float realTime = DateTime.Now.Hour + DateTime.Now.Minute / 60f + DateTime.Now.Second / 3600f;

            isCounting = false;
            timerText.text = "--:--";

            // Before the start hour the countdown runs to it: hour 18 at 14.5 gives 12600 s, shown
            // as 3:30:00.
            if (timeGirl > realTime)
            {
                time = (timeGirl - realTime) * 3600;                

                window.SetActive (true);
                isCounting = true;
            }

            // After the end time the countdown runs to tomorrow's start: hour 18 at 22.0 gives 20
            // hours, 72000 s.
            if (timeOut < realTime)
            {
                time = (timeGirl + 24 - realTime) * 3600;
                isCounting = true;
            }

            if (realTime > timeGirl && realTime < timeOut)
            {
                if (gameController.IsVisitHasBought)
                {
                    time = (timeGirl + 24 - realTime) * 3600;
                    isCounting = true;
                }                
            }

            // A bought visit hides the window only in its own folder. Without one, the window
            // hides during the scheduled hours, and "Changing" and "LateDinner" show "?" instead
            // of counting.
            if (gameController.IsVisitHasBought)
            {
                if (gameController.FolderName == PlayerPrefs.GetString("SelectedRoom"))
                {
                    window.SetActive(false);
                }
            }
            else
            { 
                if (realTime > timeGirl && realTime < timeOut)
                {
                    window.SetActive(false);
                }

                if (PlayerPrefs.GetString("SelectedRoom") == "Changing" || PlayerPrefs.GetString("SelectedRoom") == "LateDinner")
                {
                    timerText.text = "?";
                    isCounting = false;
                }
            }
        }
    }

    void Update()
    {
        if (isCounting)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;

                // E.g. 3725.4 s gives 1 h, 2 min and 5 s, shown as "1:02:05"; only minutes and
                // seconds are zero-padded.
                int deltaHour = (int)(time / 3600);
                int deltaMin = (int)((time - deltaHour * 3600) / 60);
                int deltaSec = (int)time - (deltaHour * 3600) - (deltaMin * 60);

                string _deltaMin = deltaMin <= 9 ? "0" + deltaMin.ToString() : deltaMin.ToString();
                string _deltaSec = deltaSec <= 9 ? "0" + deltaSec.ToString() : deltaSec.ToString();

                timerText.text = deltaHour.ToString() + ":" + _deltaMin + ":" + _deltaSec;
            }
            else
            {
                // isCounting stays true, so the window is hidden again every frame until
                // StartTimer runs.
                window.SetActive (false);
            }
        }
    }
    
    private void SetPrice ()
    {
        float time = DateTime.Now.Hour + (DateTime.Now.Minute / 60f) + (DateTime.Now.Second / 3600f);

        // Coins are charged when the opened room's zone is the zone for the current time, or
        // before the tutorial is done. Otherwise the visit costs 2 diamonds.
        if (gameController.OpenedRoomZonaNumber == gameController.GetComponent<Core.RegimeConfigurator>().GetZonaNumber(time) || !PlayerPrefs.HasKey("TutorialCompleted"))
        {
            priceType = PriceType.Coin;
            price = 1500;
        }
        else
        {
            priceType = PriceType.Diamond;
            price = 2;
        }

        priceIndicator.text = price.ToString();

        priceIconDiamond.SetActive(priceType == PriceType.Diamond);
        priceIconCoins.SetActive (priceType == PriceType.Coin);
    }
}
