using System;
using UnityEngine;

// The prizes of the daily bonus and its gacha.
public enum EveryDayBonusType { Gold, MoodMiniGame, Mood, Discount, TicketGachaRegular, TicketGachaVip, TicketGachaPremium, Diamond, Food, Cosmetic, Shampoo }

[Serializable]
public class EdbPropetries
{
    public EveryDayBonusType EveryDayBonusType;
    public int Count;
    public int Weight = 1;
    public int BanSteps;
    public bool Ban;
    public int TitleId = 1;
    public int DescriptionId = 1;
    public GameObject Icon;
    public GameObject PrizePrefab;
    public Transform BasketPosition;
}

// The price and the panel of one gacha in the ticket window.
[Serializable]
public class WindowBuySettings
{
    public int Price;
    public GameObject Ui;
}

// The marks of one day of the daily bonus streak.
[Serializable]
public class DayIndicator
{
    public GameObject Active;
    public GameObject Passive;
}

// One per mood band (GameController.GirlMoodIndex).
public enum MoodType { Bad, Sad, Normal, Good, Super }

// What a shop good is, for its two taps and its flying icon.
public enum IconMoverType { Wishes, Gacha, Coins, Diamonds }

public enum PriceType { Coin, Diamond }

public enum DayQuestTask { Score, Mood, Baloons, Food }

// Any, and the mini-game scenes by name: its ToString() is compared with "LastMiniGame".
public enum DayQuestGame { Racing, Any, SolsaTor, Reversi, Blackjack, TicTacToe, Books, Rhytm, Duck, Puzzle, Airhockey, Ninja, Sushi, Curer, Paper, Bubbles, Hot, Picture, Tennis }
