/*
 * Builds and tracks the wager as a stack of coin objects worth 10 each. Controller calls AddCoins
 * or MaxBet while betting, MakeGirlBid when the deal starts, and Clear once the round is settled.
 * Controller reads Bet to work out payouts. Every coin is parented to this object and kept in the
 * coins list so that Clear can destroy them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Blackjack
{
    public class Coins : MonoBehaviour
    {
        [SerializeField]
        private Controller controller;

        [SerializeField]
        private Config config;

        [SerializeField]
        private GameObject coinPrefab;

        [SerializeField]
        private GameObject windowMaximum;

        [SerializeField]
        private Transform girlBidPosition;

        [SerializeField]
        private Text bidCoinsIndicator;

        /// <summary>
        /// The player's stake. It is always a multiple of 10, because it only grows by 10 or resets
        /// to 0.
        /// </summary>
        private int bet;

        /// <summary>
        /// Vertical spacing between stacked coins, in world units.
        /// </summary>
        private float interval = 0.03f;

        /// <summary>
        /// Holds both the player's and the opponent's coins, so one Clear removes the whole pot.
        /// </summary>
        private List<GameObject> coins = new List<GameObject>();

        public int Bet
        {
            get
            {
                return bet;
            }
        }

        private void AddBet()
        {
            // A coin is added only if the new bet stays within both MaximumBid and the opponent's
            // coins; otherwise the maximum window opens. With MaximumBid 12, a bet of 0 passes (10
            // ≤ 12) and a bet of 10 fails (20 > 12).
            if (bet + 10 <= config.MaximumBid && bet + 10 <= controller.GirlCoins)
            {
                // bet / 10 is the number of coins already stacked, so each new coin sits one
                // interval higher. It also gets a higher sortingOrder, so it draws on top.
                Vector3 position = transform.position + new Vector3(0, interval * bet / 10f, 0);

                GameObject coin = Instantiate(coinPrefab, position, Quaternion.identity);
                coin.transform.SetParent(transform);
                var spriteRenderer = coin.GetComponent<SpriteRenderer>();
                spriteRenderer.sortingOrder = 85 + bet;

                coins.Add(coin);

                bet += 10;
                controller.YouCoins -= 10;

            } else
            {
                ShowMaximum(true);
            }
        }

        public void AddCoins(int _value)
        {
            if (bet < config.MaximumBid && bet < controller.GirlCoins)
            {
                // Tries _value / 10 coins and drops any remainder. For example, 25 tries two coins
                // and 5 tries none. Each AddBet still checks the limits itself.
                for (var i = 0; i < _value / 10; i++)
                {
                    AddBet();
                }
                
                bidCoinsIndicator.text = Bet.ToString();
            }
            else
            {
                ShowMaximum(true);
            }
            
        }

        public void MaxBet()
        {
            // Counts how many 10-coin steps fit under MaximumBid. With MaximumBid 12 and a bet of
            // 0, that is one step.
            for (var i = (config.MaximumBid - bet) / 10; i > 0; i--)
            {
                AddBet();
            }
            bidCoinsIndicator.text = Bet.ToString();
        }

        public void Clear()
        {
            foreach (GameObject coin in coins)
            {
                Destroy(coin);
            }
            coins.Clear();
            bet = 0;
            bidCoinsIndicator.text = "0";
        }

        public void ShowMaximum(bool _state)
        {
            windowMaximum.SetActive(_state);
        }

        public void MakeGirlBid()
        {
            // Stacks one opponent coin per player coin at girlBidPosition and takes 10 from
            // GirlCoins for each. The label then shows the whole pot, bet * 2.
            for (var i = 0; i < bet / 10; i++)
            {
                Vector3 position = girlBidPosition.position + new Vector3(0, interval * i, 0);

                GameObject coin = Instantiate(coinPrefab, position, Quaternion.identity);
                coin.transform.SetParent(transform);
                var spriteRenderer = coin.GetComponent<SpriteRenderer>();
                spriteRenderer.sortingOrder = 85 + i;

                coins.Add(coin);

                // bet * 2 for Win
                controller.GirlCoins -= 10;
                bidCoinsIndicator.text = (bet * 2).ToString();
            }
        }
    }
}
