/*
 * Inspector settings read by other scripts: Coins uses the bet cap, Controller uses the opponent's
 * starting coins, and Card uses the card speed.
 */
using UnityEngine;

namespace Blackjack
{
    public class Config : MonoBehaviour
    {
        [Tooltip("Максимальная ставка")]
        public int MaximumBid = 12;

        [Tooltip("Количество монет у девушки")]
        public int GirlsCoins = 100;

        [Tooltip("Скорость раздачи карт")]
        public int CardSpeed = 2;
    }
}
