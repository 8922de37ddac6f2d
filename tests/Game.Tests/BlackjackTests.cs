using System.Linq;
using Blackjack;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlackjackTests
{
    Controller game;
    GameObject win, lose, draw;
    Text girlScore, youScore;

    // The Blackjack scene: the table controller with its deck (points per rank), the bet coins, the girl, buttons and windows.
    void Scene(int seed, params int[] points)
    {
        World.Fresh();
        Random.InitState(seed);
        Table(points);
    }

    // The table as the scene loads it, then a bet of 10 dealt.
    void Table(int[] points)
    {
        GameObject card = Engine.Asset("Blackjack/Card");
        card.AddComponent<SpriteRenderer>();
        card.AddComponent<Card>();
        GameObject coin = Engine.Asset("Blackjack/Coin");
        coin.AddComponent<SpriteRenderer>();
        Engine.Build(() =>
        {
            var config = World.Make<Config>("Config");
            game = World.Make<Controller>("Controller");
            var coins = World.Make<Coins>("Coins");
            var girl = World.Make<Girl>("Girl");
            girl.gameObject.AddComponent<Animator>();
            girl.gameObject.AddComponent<AudioSource>();
            girl.ShoePrices = new int[12];
            Engine.Set(girl, "controller", game);
            Engine.Set(coins, "controller", game);
            Engine.Set(coins, "config", config);
            Engine.Set(coins, "coinPrefab", coin);
            Engine.Set(coins, "windowMaximum", World.Obj("Maximum"));
            Engine.Set(coins, "girlBidPosition", World.Obj("GirlBid").transform);
            Engine.Set(coins, "bidCoinsIndicator", World.Label("Bid"));
            Engine.Set(game, "config", config);
            Engine.Set(game, "CardSprites", points.Select(p => new CardSprites { Points = p }).ToArray());
            Engine.Set(game, "card", card);
            Engine.Set(game, "coins", coins);
            Engine.Set(game, "girl", girl);
            Engine.Set(game, "deckTransform", World.Obj("Deck").transform);
            Engine.Set(game, "girlScoreIndicator", girlScore = World.Label("GirlScore"));
            Engine.Set(game, "youScoreIndicator", youScore = World.Label("YouScore"));
            Engine.Set(game, "girlsCoinsIndicator", World.Label("GirlCoins"));
            Engine.Set(game, "youCoinsIndicator", World.Label("YouCoins"));
            Engine.Set(game, "girlCardPositions", Enumerable.Range(0, 5).Select(i => World.Obj("Girl" + i).transform).ToArray());
            Engine.Set(game, "youCardPositions", Enumerable.Range(0, 5).Select(i => World.Obj("You" + i).transform).ToArray());
            foreach (string b in new[] { "Hit", "Stand", "Bet1", "Bet5", "Bet20", "Deal" })
                Engine.Set(game, "button" + b, World.Make<Button>(b));
            Engine.Set(game, "windowWin", win = MiniGameUI.Hidden("Win"));
            Engine.Set(game, "windowLose", lose = MiniGameUI.Hidden("Lose"));
            Engine.Set(game, "windowDraw", draw = MiniGameUI.Hidden("Draw"));
        });
        game.YouCoins = 100;
        Engine.Frame();
        game.PressBid(10);
        game.PressDeal();
        Engine.Frame(150);
    }

    bool Ended() { return win.activeSelf || lose.activeSelf || draw.activeSelf; }

    // G3: the player stands on a real deck and the girl draws past 21: a win pays twice the bet in gold; next round, max bet.
    [Fact]
    public void DealerBustIsWinThenNext()
    {
        Scene(8, 11, 2, 3, 4, 5, 6, 7, 8, 9, 10, 10, 10, 10);
        Assert.Equal(90, game.YouCoins);
        game.PressStand();
        Assert.True(Engine.FramesUntil(Ended, 500));
        Assert.True(win.activeSelf);
        Assert.True(int.Parse(girlScore.text) > 21);
        Assert.Equal(110, game.YouCoins);

        game.PressNext();
        Engine.Frame();
        Assert.False(win.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Card>());
        game.PressBid(10);
        game.PressBid(10); // a second 10 would pass the maximum of 12: refused, nothing taken
        Assert.Equal((10, 100), (Object.FindObjectOfType<Coins>().Bet, game.YouCoins));
        Object.FindObjectOfType<Config>().MaximumBid = 50;
        Object.FindObjectOfType<Coins>().MaxBet(); // from 10 to the maximum: 50 on the table, 50 taken
        Assert.Equal((50, 60), (Object.FindObjectOfType<Coins>().Bet, game.YouCoins));
    }

    // G3: a hit past 21 loses the bet to the girl; Stand waits for the hit card's score.
    [Fact]
    public void HitPast21Loses()
    {
        Scene(1, Enumerable.Repeat(10, 13).ToArray());
        game.PressHit();
        Assert.False(GameObject.Find("Stand").GetComponent<Button>().interactable);
        Assert.True(Engine.FramesUntil(Ended, 500));
        Assert.True(lose.activeSelf);
        Assert.Equal("30", youScore.text);
        Assert.Equal(90, game.YouCoins);
        Assert.Equal(110, game.GirlCoins);
    }

    // The girl draws on a tie under 17 and stops on a tie at 17 or more (a draw returns both bets).
    [Fact]
    public void DealerDrawsOnTieUnder17()
    {
        Scene(1, Enumerable.Repeat(6, 13).ToArray());
        game.PressStand();
        Assert.True(Engine.FramesUntil(Ended, 500));
        Assert.Equal("18", girlScore.text);
        Assert.True(lose.activeSelf);

        Scene(1, Enumerable.Repeat(9, 13).ToArray());
        game.PressStand();
        Assert.True(Engine.FramesUntil(Ended, 500));
        Assert.Equal("18", girlScore.text);
        Assert.True(draw.activeSelf);
        Assert.Equal(100, game.YouCoins);
    }

    // A return within the hour restores the girl's state as she was left.
    [Fact]
    public void ReturnWithinHourRestoresGirl()
    {
        Scene(1, Enumerable.Repeat(10, 13).ToArray());
        Object.FindObjectOfType<Girl>().Remove();
        game.PressExit();
        Engine.Frame();
        Table(Enumerable.Repeat(10, 13).ToArray());
        Assert.Equal(1, Object.FindObjectOfType<Girl>().State);
    }
}
